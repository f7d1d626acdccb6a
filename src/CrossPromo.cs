/*
 * Keeps a fixed catalogue of cross-promotion entries and picks a random subset for display. The
 * static list is built once when the type initializes; GetItems copies it, then draws the
 * requested number of entries without repeats, so callers get distinct items in random order and
 * the catalogue itself is left untouched.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// Only static members: callers use CrossPromo.list and CrossPromo.GetItems without an instance.
/// </summary>
public class CrossPromo
{	
	/// <summary>
	/// Array order is the pool GetItems samples from; adding an entry here is all it takes to
	/// include it in draws.
	/// </summary>
	public static CrossPromoData[] list = new CrossPromoData[]
	{
		new CrossPromoData()
		{
			// Each entry pairs an icon key with localized title and about text, plus separate
			// Android and iOS links that may differ by language; \n inside the about strings
			// breaks the text into lines.
			icon_name = "icon-giant",
			txtTitle  = new StringLocalized() { ru = "Великан-эгоист",     en = "Selfish Giant"},
			txtAbout  = new StringLocalized() { ru = "Интерактивная книга\nпо сказке английского\nписателя Оскара Уайльда",     en = "An interactive tale based\non the classic Selfish Giant\nby Oscar Wilde"},
			urlAndroid = new StringLocalized() { ru = "https://play.google.com/store/apps/details?id=ru.daldaza.selfishGiant", en = "https://play.google.com/store/apps/details?id=ru.daldaza.selfishGiant"},
			urlIOS     = new StringLocalized() { ru = "https://itunes.apple.com/ru/app/id778547400",     en = "https://itunes.apple.com/app/id778547400"},
		},
		new CrossPromoData()
		{
			icon_name = "icon-zomborama",
			txtTitle  = new StringLocalized() { ru = "Zomborama",     en = "Zomborama"},
			txtAbout  = new StringLocalized() { ru = "Поднимай восстание зомби!\nОсвободи землю от\nковарных живых!",     en = "Start zombie revolution!\nGrab all land unjustly owned\nby the livings! "},
			urlAndroid = new StringLocalized() { ru = "https://play.google.com/store/apps/details?id=ru.daldaza.zombina", en = "https://play.google.com/store/apps/details?id=ru.daldaza.zombina"},
			urlIOS     = new StringLocalized() { ru = "https://itunes.apple.com/ru/app/id816165860",     en = "https://itunes.apple.com/app/id816165860"},
		},
		new CrossPromoData()
		{
			icon_name = "icon-zombierise",
			txtTitle  = new StringLocalized() { ru = "Zombie Rise",      en = "Zombie Rise"},
			txtAbout  = new StringLocalized() { ru = "Мир охвачен ужасами\nзомби-апокалипсиса. Помоги\nсдерживать натиск зомби!",     en = "The world is writhing\nin the throes of a zombie\napocalypse. Stop zombie rise!"},
			urlAndroid = new StringLocalized() { ru = "https://play.google.com/store/apps/details?id=ru.daldaza.zombieRise", en = "https://play.google.com/store/apps/details?id=ru.daldaza.zombieRise"},
			urlIOS     = new StringLocalized() { ru = "http://itunes.apple.com/ru/app/id647622209",     en = "http://itunes.apple.com/app/id647622209"},
		},
		new CrossPromoData()
		{
			icon_name = "icon-sucities",
			txtTitle  = new StringLocalized() { ru = "Логотипы СССР-4. Города",     en = "Cities Quiz"},
			txtAbout  = new StringLocalized() { ru = "Вам предстоит по описанию\nи фотографии отгадывать\nгорода со всего мира!",     en = "You have to guess the cities\nof the world using descriptions\nand photos of the landmarks."},
			urlAndroid = new StringLocalized() { ru = "https://play.google.com/store/apps/details?id=ru.daldaza.sucities", en = "https://play.google.com/store/apps/details?id=ru.daldaza.sucities"},
			urlIOS     = new StringLocalized() { ru = "http://itunes.apple.com/ru/app/id623372950",     en = "http://itunes.apple.com/app/id623372950"},
		},
		new CrossPromoData()
		{
			icon_name = "icon-endofdays",
			txtTitle  = new StringLocalized() { ru = "Конец света",     en = "End Of Days"},
			txtAbout  = new StringLocalized() { ru = "Апокалиптичная игра\nдля тех, кто любит драйв\nи мощь!",     en = "Hardcore apocaliptic game!\nTrash Eath to clear it\nfrom mutants!"},
			urlAndroid = new StringLocalized() { ru = "https://play.google.com/store/apps/details?id=ru.daldaza.trashEath", en = "https://play.google.com/store/apps/details?id=ru.daldaza.trashEath"},
			urlIOS     = new StringLocalized() { ru = "http://itunes.apple.com/ru/app/id560309410",     en = "http://itunes.apple.com/app/id560309410"},
		},
		new CrossPromoData()
		{
			icon_name = "icon-princess",
			txtTitle  = new StringLocalized() { ru = "Kick And Think",     en = "Kick And Think"},
			txtAbout  = new StringLocalized() { ru = "Найди на картинке буквы\nи составь из них слово,\nкоторое спасет прЫнцессу.",     en = "You have to hidden letters\non the a picture and assemble\nthe magic word!"},
			urlAndroid = new StringLocalized() { ru = "https://play.google.com/store/apps/details?id=ru.daldaza.pryncess&hl=ru", en = "https://play.google.com/store/apps/details?id=ru.daldaza.pryncess"},
			urlIOS     = new StringLocalized() { ru = "http://itunes.apple.com/ru/app/id511700523",     en = "http://itunes.apple.com/id511700523"},
		},
		new CrossPromoData()
		{
			icon_name = "icon-school",
			txtTitle  = new StringLocalized() { ru = "Громи школу!",     en = "Thash The School!"},
			txtAbout  = new StringLocalized() { ru = "Задолбала учёба?\nВремя отомстить школе\nза испорченное детство!",     en = "Take a revenge\non your school\nfor ruining your childhood!"},
			urlAndroid = new StringLocalized() { ru = "https://play.google.com/store/apps/details?id=ru.daldaza.schoolLite&hl=ru", en = "https://play.google.com/store/apps/details?id=ru.daldaza.schoolLite"},
			urlIOS     = new StringLocalized() { ru = "http://itunes.apple.com/ru/app/id463362727",     en = "http://itunes.apple.com/app/id463362727"},
		},
		new CrossPromoData()
		{
			icon_name = "icon-jumper",
			txtTitle  = new StringLocalized() { ru = "Swamp Jump",     en = "Swamp Jump"},
			txtAbout  = new StringLocalized() { ru = "Безумное путешествие\nбеспокойной белки!",     en = "The curious squirrels's\ncrazy adventure!"},		
			urlAndroid = new StringLocalized() { ru = "https://play.google.com/store/apps/details?id=ru.daldaza.jumper&hl=ru", en = "https://play.google.com/store/apps/details?id=ru.daldaza.jumper"},
			urlIOS     = new StringLocalized() { ru = "http://itunes.apple.com/ru/app/id869025634",     en = "http://itunes.apple.com/app/id869025634"},
		},
	};
	
	/// <summary>
	/// Returns count distinct entries in random order. count must lie between 0 and list.Length: 0
	/// yields an empty array, and more than the list holds leaves the pool empty, where
	/// Random.Range(0, 0) returns 0 and the ArrayList indexer throws.
	/// </summary>
	public static CrossPromoData[] GetItems(int count)
	{
		// Works on a copy so removing drawn entries never shrinks the static list.
		ArrayList arrList = new ArrayList();
		foreach(CrossPromoData item in list)
		{
			arrList.Add(item);
		}
		
		// The result array is sized up front; every slot gets filled by the loop below.
		CrossPromoData[] newArray = new CrossPromoData[count];
		// Each pass draws from the shrinking pool, so draw i chooses among list.Length - i
		// entries, e.g. 8, 7, 6 for count 3.
		for(int i = 0; i < count; i++)
		{
			// The int overload excludes the upper bound, so rnd is always a valid index into what
			// remains.
			int rnd = Random.Range(0, arrList.Count);
			newArray[i] = (CrossPromoData)arrList[rnd];
			// Removing the pick prevents repeats and shifts later items down: with 8 entries,
			// drawing index 5 leaves 7, and the old index 6 becomes 5, so the next draw is over 0
			// to 6.
			arrList.RemoveAt(rnd);
		}
		
		// Order follows draw order, not list order.
		return newArray;
	}
}
