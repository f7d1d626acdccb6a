/*
 * Makes a letter sprite in the yellow font, upper-casing the letter first, so 'a' shows the
 * picture for 'A'.
 */
using UnityEngine;

public class FontCharManager : MonoBehaviour {

	public static GameObject createCharSprite(char c) {
		
		char cc = c.ToString().ToUpper()[0];
		
		string	picName = FONT.getPicName(cc);
		string matName = FONT.getMatName(FONT.FontType.YELLOW);
		
		return ResourceManager.createSprite(matName, picName);
	}
}
