/// <summary>
/// Holds the static table of weapon records and works out each record's require_arena_n from the
/// scene awards. GetList fills that value in, GetAvailableList filters by the account's completed
/// scene count, and GetItem finds one record by id.
/// </summary>
public class WEAPON
{
    public const string FINDER = "ID_FINDER";
	public const string SOLVER = "ID_SOLVER";


	static RecordWeapon[]    list = new RecordWeapon[]
	{
		new RecordWeapon()
		{
			id         = WEAPON.SOLVER,
			visual     = "item-hat",
			type       = RecordWeapon.WeaponType.SOLVER
		},
		new RecordWeapon()
		{
			id         = WEAPON.FINDER,
			visual     = "item-hummer"
		}
	};

	public static RecordWeapon[] GetList()
	{
		foreach( RecordWeapon item in list )
		{
			// Only records still below 1 are scanned. The first scene index whose award gives this
			// item sets the value, stored one-based, so an award in scene 2 gives 3.
			if ( item.require_arena_n<1 )
			{
				for ( int i=0; i<LEVELS.getSCENESLen(); i++ )
				{
					RecordAward award = LEVELS.getSCENE(i).award;
					if ( award!=null && award.item_id==item.id && item.require_arena_n<1 )
					{
						item.require_arena_n = i+1;
					}
				}
			}
		}

		return list;
	}

	public static RecordWeapon[] GetAvailableList()
	{
		RecordWeapon[] result = null;

		RecordWeapon[] list = WEAPON.GetList();
		if ( list!=null )
		{
			System.Collections.ArrayList array = new System.Collections.ArrayList();
			for ( int i=0; i<list.Length; i++ )
			{
				RecordWeapon item = list[i];
				if ( item!=null && item.require_arena_n<=ACCOUNT.GetCompleteSceneCount() )
				{
					array.Add( list[i] );
				}
			}

			// Returns null, not an empty array, when no record qualifies.
			if ( array.Count>0 )
			{
				result = new RecordWeapon[ array.Count ];
				for ( int i=0; i<array.Count; i++ )
				{
					result[i] = (RecordWeapon)array[i];
				}
			}
		}
	
		return result;
	}

	public static RecordWeapon GetItem( string id )
	{
		foreach( RecordWeapon item in WEAPON.GetList() )
		{
			if ( item.id==id ) return item;
		}

		return null;
	}

}
