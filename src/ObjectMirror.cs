/// <summary>
/// Round-scoped mirror state, reset when a round closes.
/// </summary>
public class ObjectMirror {
	// No mirror state is kept anywhere in the game's code, so there is nothing to reset.
	public static void Reset() {
	}
}
