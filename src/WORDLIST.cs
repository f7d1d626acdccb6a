/*
 * Supplies random words of a requested length from a Russian or an English list, chosen by
 * PUBLIC.language. On the first call of the public getWord, both lists are stripped of exact
 * duplicates and turned into libraries indexed by word length. In each library, a slot holds a
 * shuffled list of the words of that length, or null. Each draw removes the chosen word from its
 * slot, so words do not repeat until that length runs out; the slot is then refilled from the
 * source array.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Collections;

public class WORDLIST : MonoBehaviour
{
	/// <summary>
	/// Russian source words. Exact repeats here are dropped by removeDuplex on first use, while
	/// words that differ only in letter case count as different words.
	/// </summary>
	static string[] wordsRu = new string[]
    {
       "интрига","горшок","валенок","фрукт","секира","кровать","точка","паутина","масло","потеря",
       "староста","лотерея","совесть","зеркало","интеграл", "интервал", "подкова", "дьявол", "чума", "гора",
        "река", "самка", "жесть", "шутка", "тыква", "конь", "стык", "море", "горе", "демон", "фантом", "ведьма",
        "призрак", "вампир", "скелет", "оборотень", "крест", "клякса", "страх", "ужас", "проклятье",
        "клятва", "заклятие", "смерть", "палач", "убийца", "тьма", "вечность", "могила", "зомби", "покойник",
        "отрава", "зелье", "темнота", "замок", "колодец", "топор", "привидение", "невидимка", "колдун",
        "экстрасенс", "знахарь", "насильник", "ворона", "кошка", "собака", "алхимия", "катафалк", "плаха",
        "гильотина", "виселица", "пугало", "подземелье", "алебарда", "оружие", "убийство", "мумия", "кровь",
        "проказа", "болезнь", "талисман", "пентаграмма", "факел", "водоворот", "пропасть", "паранойя", "безумие", "нежить",
        "судьба", "собор", "готика", "поворот", "рассвет", "закат", "отель", "гостиница", "похороны", "конечность",
        "небытие", "заросли", "мистика", "фанатик", "мучение", "тюрьма", "каземат", "развалины", "разруха",
        "старуха", "утопленник", "костер", "чучело", "череп", "кость", "кастет", "ружье", "пистолет", "арбалет",
        "отпевание", "удушение", "бандит", "кровосос", "пирамида", "обрубок", "насилие", "беда", "зло", "сон",
        "бред", "кол", "яд", "йод", "фараон", "мельница", "шакал", "медведь", "ботинок", "волчица", "веревка",
        "маска", "намордник", "клык", "челюсть", "лоботомия", "дыба", "удавка", "отчаяние", "депрессия", "уныние",
        "тростник", "кукловод", "эшафот", "вурдалак", "русалка", "висельник", "полиция", "естество", "сущность",
        "заклинание", "тайник", "дробовик", "шериф", "библиотека", "архив", "пожар", "преступник", "возмездие",
        "простор", "колонка", "заправка", "перерыв", "дневник", "пастор", "невеста", "дорога", "автомобиль",
        "мачеха", "изменник", "президент", "бензин", "зарево", "молния", "письмо", "сообщение", "почтальон",
        "тоннель", "течение", "колокол", "крыша", "строение", "слово", "бригада", "чемодан", "сумка", "крыса",
        "ловушка", "москит", "отражение", "девушка", "колыбель", "предатель", "аттракцион", "пятница", "тетрадь",
        "рубашка", "голова", "учитель", "кормушка", "задание", "забвение", "милостыня", "знамение", "хиромантия",
        "наркоман", "выродок", "обморок", "плесень", "обряд", "запах", "вонь", "мастер", "мистерия", "Хиромантия", "Наркоман",
        "Престиж", "Иллюзия", "Разряд", "Заряд", "Мантия", "Ловушка", "Мост", "Гриб", "Монстр", "Людоед", "Решетка",
        "Плита", "Гроб", "Песня", "Линия", "Круг", "Окружность", "Туман", "Дождь", "Вихрь", "Кислота", "Щелочь",
        "Земля", "Астроном", "Гороскоп", "Египет", "Песок", "Корабль", "Воздух", "Муха", "сахар", "Орех", "Бумага",
        "Бумеранг", "Эксгумация", "Шкура", "Радуга", "Фобия", "Раствор", "Сердце", "Печень", "Архангел", "Ангел",
        "Ноготь", "Изверг", "Мозг", "Волос", "Зверь", "Тигр", "Камень", "Палатка", "Деньги", "Кома", "Карма", "Аура",
        "Изумруд", "Самоцвет", "Гранит", "Гармония", "Мрамор", "Статуя", "Памятник", "Кладбище", "Стена", "Снег", "Лавина",
        "Волна", "Алмаз", "Кристалл", "Восток", "Север", "Впадина", "Водопад", "Фонтан", "Мерзость", "Мороз", "Урна", "Руна",
        "Народ", "Лекарь", "Лекарство", "Таблетка", "Нежить", "Ветер", "Трава", "Голод", "Лодка", "Железо", "Сталь", "Дерево",
        "Кора", "Ненависть", "Зависть", "Куст", "Пустыня", "Степь", "Акула", "Ястреб", "Орел", "Ореол", "Гордыня", "Город",
        "Деревня", "Призрак", "Зерно", "Счастье", "Нищета", "Шторм", "Портрет", "Знамя", "Флаг", "Воробей", "Гром",
        "Морг", "Сатана", "Блаженство", "Жадность", "Желание", "Затмение", "Луна", "Шерсть", "Трость", "Жезл", "Костыль",
        "Птица", "Росток", "Ветка", "Обрыв", "Скала", "Баобаб", "Вино", "Отрава", "Жертва", "Хищник", "Оборотень", "Холод",
        "Труп", "Пруд", "Дурь", "Занавес", "Саван", "Кипарис", "Дурак", "Ученик", "Мастер", "Трясина", "Болото",
        "Апокалипсис", "Пришествие", "Библия", "Коран", "Молот", "Борода", "Радость", "Уныние", "Казарма", "Морок", "Каземат",
        "Келья", "Животное", "Забор", "Ворота", "Ненастье", "Воронка", "Канитель", "Кромка", "Блюдо", "Скатерть", "Мелочь",
        "Монета", "Солнце", "Кисть", "Корысть", "Свист", "Вестник", "Весть", "Правда", "Ложь", "Вилка", "Растение", "Винодел",
        "Овощ", "Аэростат", "Площадь", "Палка", "Дерьмо", "Рабыня", "Палец", "Битва", "Пыль", "Прах", "Жаровня", "Папирус",
        "Чудо", "Удача", "Провал", "Лабиринт", "Пирамида", "Дворец", "Царство", "Королева", "Пузырь", "Зенит", "Анафема",
        "Коготь", "Феникс", "Лирика", "Кирка", "Лопата", "Котел", "Котелок", "Колесо", "Спица", "Веретено", "Укол", "Колено",
        "Война", "Пятно", "Дыхание", "Судьба", "Паук", "Тишина", "Молчание", "Золото", "Серебро", "Олово", "Медь", "Демон",
        "Шабаш", "Струна", "Церковь", "Вещь", "Храм", "Наука", "Мертвец", "Русалка", "Цепь", "Фантом", "Вершина",
        "начало","конец","феномен","карнавал"
    };

	/// <summary>
	/// English source words, handled the same way; the array is replaced by its deduplicated copy
	/// on first use, and later refills draw from that copy.
	/// </summary>
	static string[] wordsEn = new string[]
	{
		"box", "fur", "air", "kid", "eye", "bag", "net", "hit", "age", "axe", "fun", "bow", "cow", "dog", "cat", "sun", "son", "cry",
		"rat", "pig", "arm", "hip", "toe", "ear", "jaw", "boy", "man", "cap", "cup", "jug", "pan", "bed", "gas", "tea", "ice", "ham",
		"bun", "jam", "pie", "pen", "art", "oil", "bat", "mat", "elm", "fir", "oak", "hen", "elk", "owl", "bay", "bog", "sea", "day",
		"meat", "home", "soup", "song", "boat", "milk", "code", "oath", "belt", "star", "fish", "life", "bolt", "skin", "hand", "head",
		"gold", "frog", "lake", "moon", "bird", "ball", "tree", "joke", "snow", "show", "back", "body", "foot", "bust", "heel", "knee",
		"nail", "neck", "chin", "hair", "nape", "nose", "lazy", "rude", "baby", "girl", "aunt", "twin", "wife", "name", "cook", "coat",
		"shoe", "sock", "lace", "silk", "wool", "door", "hall", "roof", "room", "wall", "fork", "vase", "lamp", "bath", "beer", "wine",
		"beef", "pork", "cake", "kiss", "ring", "roll", "rusk", "date", "plum", "pear", "dill", "peas", "shop", "size", "cold", "flue",
		"sore", "diet", "pill", "test", "term", "mail", "post", "line", "bank", "road", "exit", "play", "alto", "drum", "harp", "clay",
		"game", "rope", "book", "tour", "trip", "lily", "rose", "palm", "pine", "duck", "goat", "mule", "bear", "deer", "hare", "lynx",
		"wolf", "gull", "swan", "crab", "cave", "rock", "hail", "rain", "wind", "year", "dawn", "dusk", "east", "west", "boot", "flake",
        "steak","blood","mouse","mummy","beast","ghost","spark","house","steed","cloud","shark","dress","heart","quest","knife","spoon",
        "brain","voice","sword","queen","magic","horse","grass","tower","brick","stone","crown","dream","chest","thigh","liver","mouth",
        "tooth","bride","birth","actor","attic","floor","glass","cover","sheet","juice","water","amber","pearl","stamp","stage","choir",
        "dance","chain","frame","chess","tulip","aspen","scarf","shadow","breath","string","circle","sphere","tongue","ground","battle",
        "castle","flower","window","finger","throat","temple","museum","nature","infant","family","driver","sailor","singer","tailor",
        "tights","velvet","cellar","garden","stairs","mirror","cherry","pepper","silver","avenue","bridge","square","street","ticket",
        "troupe","guitar","sketch","statue","casino","finish","hammer","cruise","orchid","donkey","rabbit","lizard","spring","island",
        "valley","minute","sunset","robber","stake","alchemy","vampire","painter","husband","station","gallery","picture","chemist","artwork",
        "balloon","bandage","barrier","battery","benefit","garbage","carrier","diploma","despair","defence","desert","ellipse",
        "example","episode","evening","emperor","feeling","failure","feature","gateway","gateman","glamour","grapnel","habitat","harbour",
        "harmony","harpoon","hostess","iceberg","jeweler","juggler","justice","keyword","knavery","lantern","leather","logbook","machete",
        "miracle","mission","modesty","mistake","message","moorage","nostril","nutcase","octopus","orchard","palette","quality","quartet",
        "rainbow","recluse","reptile","saviour","shingle","triumph","victory","volcano","warrior","weather",
		"skeleton","violence","ripper","fantom","anatomist","meditation","nightmare","nazareth","puppeteer","replicant",
		"adventure","argument","alligator","alphabet","amputation","tournament","treasure","transform","spearmint","broadcast",
		"bubblehead","candle","gathering","oppressor",
		"acronym","affiance","beholder","definition",
		"endearment","disease","curve","stench","offender","criminal","gunman","mesh","madness","lightning","thunder","darkness",
		"depression","predator","alien","stranger","archive","shotgun","password","mutant","infection"
		,"destination","plague","demon","phantom","werewolf","paranoid","undead","cathedral","nonsense"
		,"handgun","hangman","lobotomy","sadness","guillotine","postman","trouble","palmistry","mosquito"
		,"suitcase","traitor","pastor","sheriff","library","scaffold","mermaid","muzzle","police","murder","jackal"
		,"pentagram","oblivion","letter","poison","crossbow","bonfire","butcher","eternity","potion"
		,"anguish","mystic","thicket","gothic","funeral","weapon","advocate","bastard",
		"Ground","Heat","Bird","False","True","Blade","Knife","Wife","Hasband","Vegetarian"
		,"Vegetable","Rifle","Ring","Round","Square","Castle","Stick","Woman"
		,"Obstacle","Wall","Life","Finger","Foot","Battle","Sword","Reality","Unreal"
		,"Bridge","House","Dust","Fire","Rainbow","Cloud","Rain","Whether","Frost","Forest","Mystic"
		,"Death","Cemetery","Grave","Hell","Paradise"
		,"Wine","Roaster","Horse","Journal","Werewolf","Steed"
		,"Egipt","Paper","Papyrus","Labyrinth","Pyramid","Kingdom","Queen","King","Fish","Blood"
		,"Bubble","Zenith","Laboratory","Mixture","Tablet","Healer","Master","Dentist"
		,"Cloak","Clock","Watches","Time","Fence","Defense"
		,"Direction","Article","Archive","Information"
		,"Poem","Damnation","Anathema"
		,"Teeth","Claw","Hair","Nail","Phoenix"
		,"Eyeball","Quest","Adventure","Treasure","Lyrics"
		,"Copper","Tower","Glover","Vehicle","Wheel","Neck"
		,"Misery","Poverty","Hunger","Famine","Dearth","Despair"
		,"Happiness","Liver","Heart","Liberty","Battery"
		,"Tornado","Teacher","Levitation","Chemistry"
		,"Table","Statue","Disease",
		"Animal","Alien","Body","Skin","Fatality"
		,"Brain","Palace","Spot","Breath"
		,"Horoscope","Scientist","Science"
		,"Virgin","Girl","Hummer"
		,"Witch","Satan","Code","Destiny","Message"
		,"Violator","Prisoner","Prison","Lattice","Mesh","Spider","Hope","Resort"
		,"Spearmint","Spirit","Exorcism","Drug"
		,"Sound","Scream","Voice","Dragon","Dragonfly","Butterfly","Mosquito","Silence",
		"Gold","Silver","Metall"
		,"Music","Violin","Piano"
		,"Miracle","Prodigy"
		,"Sabbath","String","Holiday","Vacation","Weekend"
		,"Child","Children","Parent"
		,"Silicon","Valley"
		,"Ghost","Dictionary","poltergeist"
		,"Gate","Water","Waterfall","Fountain"
		,"Moon","Object","Thing"
		,"Church","Temple","Dungeon"
		,"Wolf","Branch","Cover","Shelter",
		"Shell","Smoke","Sparrow","Breakfast"
		,"Mouse","Spark","Shark"
		,"Space","Universe","Student","Outsider"
		,"Mother","Father","Brother","Sister"
		,"Dance","Crepe"
		,"Balloon","Zeppelin"
		,"Santa","Neighbor","Nest"
		,"Deceased","Corpse"
		,"Chains","Haze"
		,"Bride","Dress"
		,"Stranger","Frame","Glass"
		,"Seagull"
		,"Height"
		,"Hedgehog","Salt","Sugar"
		,"Phantom","Mountain","Stone","Rock","Vertex"
		,"Apex","humen","monster","phenomenon"
		,"spell","master","smell","odor","century"
	};

    /// <summary>
    /// Built lazily by the public getWord and shared by all callers for the rest of the run; index
    /// i holds the words of length i.
    /// </summary>
    static ArrayList    wordLibraryRu = null;
    static ArrayList    wordLibraryEn = null;

	/// <summary>
	/// Collects the words of exactly wordLen characters in source order, skipping null entries;
	/// returns null instead of an empty list when none match, as for length 0.
	/// </summary>
	static ArrayList getWordList( string[] source, int wordLen )
	{
        ArrayList resultList = new ArrayList();

        foreach( string word in source )
        {
            if ( word!=null && word.Length == wordLen ) resultList.Add(word);
        }

        if ( resultList.Count<1 ) return null;

        return resultList;
    }

	/// <summary>
	/// Shuffles in place by swapping each position with a random position anywhere in the list,
	/// then returns the same list object; a null list is passed straight through.
	/// </summary>
	static ArrayList mixWordList( ArrayList wordList )
	{
		if ( wordList!=null )
		{
            for ( int i=0; i<wordList.Count; i++ )
            {
				// Random.Range with int arguments excludes the upper bound, so j is always a valid
				// index.
				int  j    = UnityEngine.Random.Range(0, wordList.Count);
				
                // The word at i is saved before being overwritten, so the swap also works when j
                // equals i.
                string word = (string)wordList[i];
                
                wordList[i] = wordList[j];
                wordList[j] = word;
            }
        }

		return wordList;
    }

	/// <summary>
	/// Builds one slot per length from 0 up to the longest word, so a longest word of 11 letters
	/// gives 12 slots and a length can be used directly as the index.
	/// </summary>
	static ArrayList getWordLibrary( string[] list )
	{
        int  wordMaxLen = 0;
		
        foreach( string word in list ) wordMaxLen = UnityEngine.Mathf.Max( wordMaxLen, word.Length );

		// Collects "length:count" pairs for one summary log line, for example "5:40, " for forty
		// five-letter words.
		string mess = "len:count >> ";
		ArrayList library = new ArrayList();
		for ( int i=0; i<wordMaxLen+1; i++ )
		{
			// A length with no words stores null, which keeps every later slot at its own index.
			ArrayList libItem = mixWordList( getWordList( list, i) );
			library.Add(libItem);
			int count = 0;
			
			// Count stays 0 for null slots, so the log still lists every length.
			if ( libItem!=null ) count = libItem.Count;
			
			PUBLIC.OutDebug("word len=" + i + " word count=" + count); 
			
			mess += i.ToString() + ":" + count.ToString() + ", ";
		}
		
		// The list's first word prefixes the summary to show which language it belongs to.
		PUBLIC.OutDebugWarning("(" + list[0] + ") "+ mess); 
		return library;
	}

	/// <summary>
	/// Takes a random word from the slot for wordLen and removes it. When the slot is null or used
	/// up, it is rebuilt from the source array and stored back. With three five-letter words, the
	/// first three calls return each one once and the fourth call starts a new round.
	/// </summary>
	static string getWord( ArrayList wordLibrary, string[] source, int wordLen )
	{
        // wordLen is used directly as the slot index built by getWordLibrary.
        ArrayList wordList = (ArrayList) wordLibrary[wordLen];

        if ( wordList==null || wordList.Count<1 ) wordLibrary[wordLen] = wordList = getWordList(source,wordLen);

        // The upper bound is exclusive, so index runs from 0 to Count - 1; the refilled list is
        // unshuffled, but the random index still picks at random.
        int   index  = UnityEngine.Random.Range( 0, wordList.Count );
		string result = (string) wordList[ index ];

		// Removing the word from the slot prevents repeats; the source arrays are not changed
		// here.
		wordList.RemoveAt(index);

		return result;
    }

    /// <summary>
    /// Keeps the first occurrence of each word and nulls every later exact match. It compares every
    /// pair once, then copies the survivors into a new array in their original order.
    /// </summary>
    static string[] removeDuplex( string[] wordlist )
    {
        for ( int i=0; i<wordlist.Length-1; i++ )
        {
            for ( int j=i+1; j<wordlist.Length; j++ )
            {
                // String == compares ordinally and is case-sensitive, so "Nail" and "nail" both
                // stay; entries already nulled are skipped.
                if ( wordlist[j]!=null && wordlist[j]==wordlist[i] )
                {
                    UnityEngine.Debug.Log("removeDuplex: dubel word=" + wordlist[j] );
                    wordlist[j] = null;
                }
            }
        }

        // The second pass copies only non-null entries, so the new length is the old length minus
        // the repeats found.
        System.Collections.ArrayList list = new System.Collections.ArrayList();
        for ( int i=0; i<wordlist.Length; i++ )
        {
            if ( wordlist[i]!=null ) list.Add(wordlist[i]);
        }

        string[] newWordlist = new string[ list.Count ];
        for ( int i=0; i<newWordlist.Length; i++ )
        {
            newWordlist[i] = (string) list[i];
        }

        // Logs how many words were removed, or a warning that none were.
        if ( wordlist.Length!=newWordlist.Length ) 
        { 
            UnityEngine.Debug.LogWarning("removeDuplex: removed " + (wordlist.Length-newWordlist.Length) + " words!" );
        }
        else
        {
            UnityEngine.Debug.LogWarning("removeDuplex: no duplex removed!");
        }

        return newWordlist;
    }

    /// <summary>
    /// Builds both libraries on the first call regardless of the current language, then draws from
    /// the Russian library when the language is Russian and from the English one otherwise.
    /// </summary>
    public static string getWord( int wordLen )
    {
        // Each library is checked on its own and then cached in its static field, so the build
        // work happens once per run.
        if ( wordLibraryEn==null )
        {
            // The deduplicated array replaces the source before the library is built, because
            // getWord refills empty slots from this same array.
            wordsEn = removeDuplex( wordsEn );
            wordLibraryEn = getWordLibrary(wordsEn);
        }

        if ( wordLibraryRu==null )
        {
            wordsRu = removeDuplex( wordsRu );
            wordLibraryRu = getWordLibrary(wordsRu);
        }

        if ( PUBLIC.language == Language.Russian )
        {
            return getWord( wordLibraryRu, wordsRu, wordLen );
        }

        return getWord( wordLibraryEn, wordsEn, wordLen );
    }
}
