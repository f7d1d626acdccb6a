/*
 * Holds the campaign scenes as a fixed, ordered table: each scene has localized title, task and
 * result texts, a word length, medal thresholds and a reward. The methods answer questions about
 * that table for the rest of the game. Lookups go by array index or by scene id, and return null
 * for anything out of range or unknown. Progress logic pairs the table with ACCOUNT.GetResults: a
 * scene counts as open once the scene just before it has at least one star, and
 * GetLastAvailableScene walks the same rule forward to find the furthest open scene. GetPersonIds
 * and GetScore derive lists and totals in array order, so every query depends on that order
 * staying stable.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Every member is static and nothing in the class writes to SCENES after initialization, so all
/// callers read the same shared table. An instance of the class carries no state of its own.
/// </summary>
public class LEVELS {
	/// <summary>
	/// Short heading label with English and Russian text only; each StringLocalized in this file
	/// sets just the en and ru members.
	/// </summary>
	public static StringLocalized STR_TASK				= new StringLocalized()  { en = "TASK",  ru = "ЗАДАНИЕ"};
	/// <summary>
	/// Label for the campaign mode, held in a public static field so every screen reads the same
	/// instance.
	/// </summary>
	public static StringLocalized STR_CAMPAIGN			= new StringLocalized()  { en = "QUEST", ru = "ПОХОД"};
	/// <summary>
	/// Message for a locked campaign; a lone space between two line breaks gives a spacer line in
	/// the multi-line text, so keep those pairs when editing either language.
	/// </summary>
	public static StringLocalized DISABLED_NONE			= new StringLocalized()  {
		en = "QUEST IS LOCKED!\n \nWe have not found\nvillian's lair yet.\n \n",
		ru = "ПОХОД НЕДОСТУПЕН!\n \nМы еще не нашли\nлогово злодея.\n \nЖДИТЕ ОБНОВЛЕНИЙ!\n \n"};
	/// <summary>
	/// The campaign in play order, and array position is the progression. Available unlocks a scene
	/// from the stars of the entry before it, GetLastAvailableScene scans forward from index 0, and
	/// GetScore sums awards over a prefix. So inserting, removing or reordering entries changes
	/// which scenes players can open and how much score earlier levels are worth. Ids must stay
	/// unique because both id lookups stop at the first match. Entries scene-16, scene-31, scene-36
	/// and scene-41 also set required_stars and level_cost; this class only stores those two fields
	/// and never reads them.
	/// </summary>
	static SceneData[] SCENES = { 
		new SceneData(){
			// id is the key for getSCENE(string), GetSceneIndex and ACCOUNT.GetResults. visual,
			// prologue, epilogue and person_id are optional and left unset where absent; scene-11
			// to scene-13 omit visual, for example. Every entry sets exactly one threshold trio,
			// either the step or the time Cooper/Silver/Golden fields, and each trio is strictly
			// decreasing, e.g. 10/6/3 here or 60/30/10 in scene-02. wordLen never decreases along
			// the array, rising from 4 to 10. Each task text contains a % marker in both
			// languages. award pairs in-game money with score, and scene-03 and scene-05 also
			// grant three of an item.
			id = "scene-01",
			visual = "scene-01",
			prologue = "scene-01-prologue",
			epilogue = "scene-01-epilogue",
			wordLen = 4,
			title = new StringLocalized() {  ru = "Впереди\nгустой туман!", en = "Dense fog\nahead!" },
			task = new StringLocalized() {  ru = "Это первый морок проклятого замка! Чтобы развеять его, надо за\n % \nнайти буквы и собрать из них магическое слово!", en = "This if first delusion of the damned house! To solve it find all letters and guess the spell in\n % \n" },
			textSuccess = new StringLocalized() {  ru = "Туман развеян!", en = "The fog has been banished!" },
			textLost = new StringLocalized() {  ru = "Не получилось!", en = "You lose!" },
			award = new RecordAward() { money = new Money() { ingame = 5 }, score = 5 },
			stepCooper = 10,
			stepSilver = 6,
			stepGolden = 3
		},
		new SceneData(){
			id = "scene-02",
			visual = "scene-02-gates",
			wordLen = 4,
			title = new StringLocalized() {  ru = "Ворота\nзакрыты!", en = "The gates are closed!" },
			task = new StringLocalized() {  ru = "Чтобы попасть внутрь, надо за\n % \nнайти все спрятанные буквы и подобрать слово, которое откроет замок.", en = "To get inside we have to find letters and in\n % \ncompose the secret word that will broke the lock." },
			textSuccess = new StringLocalized() {  ru = "Проход открыт!", en = "The way is open!" },
			textLost = new StringLocalized() {  ru = "Задание провалено!", en = "You lose!" },
			award = new RecordAward() { money = new Money() { ingame = 5 }, score = 5 },
			timeCooper = 60,
			timeSilver = 30,
			timeGolden = 10
		},
		new SceneData(){
			id = "scene-03",
			visual = "scene-03-ghost",
			wordLen = 5,
			person_id = "PERSON_ID_GHOST",
			title = new StringLocalized() {  ru = "Призрак\nна дороге!", en = "Bride ghost\non the road!" },
			task = new StringLocalized() {  ru = "Это призрак разгневанной невесты! Надо найти спрятанные буквы и за\n % \nнайти заклинание, чтобы прогнать его!", en = "This is a ghost of the angry bride! We have to find letters and in\n % \nto compose the word that banish it!" },
			textSuccess = new StringLocalized() {  ru = "Привидение рассеяно!", en = "The ghost has been put to rest!" },
			textLost = new StringLocalized() {  ru = "Задание провалено!", en = "You lose!" },
			award = new RecordAward() { money = new Money() { ingame = 5 }, item_id = "ID_FINDER", item_count = 3, score = 5 },
			stepCooper = 10,
			stepSilver = 5,
			stepGolden = 3
		},
		new SceneData(){
			id = "scene-04",
			visual = "scene-04",
			wordLen = 5,
			title = new StringLocalized() {  ru = "Что за призрачный\nХеллоуин?", en = "What is the\nHalloween?" },
			task = new StringLocalized() {  ru = "Чтобы пройти дальше, надо раскидать тыквы и за\n % \nнайти слово, которое потушит костер.", en = "To go ahead we have to throw out the pumpkins and in\n % \nfind the word that put out the fire!" },
			textSuccess = new StringLocalized() {  ru = "Путь свободен!", en = "The way is open!" },
			textLost = new StringLocalized() {  ru = "Задание провалено!", en = "You lose!" },
			award = new RecordAward() { money = new Money() { ingame = 5 }, score = 5 },
			stepCooper = 10,
			stepSilver = 5,
			stepGolden = 3
		},
		new SceneData(){
			id = "scene-05",
			visual = "scene-05",
			wordLen = 5,
			title = new StringLocalized() {  ru = "Магическая\nвывеска", en = "Magic\npuzzle" },
			task = new StringLocalized() {  ru = "Мы не сможет пройти дальше, пока не расколдуем эту вывеску. У нас будет всего\n % \nчтобы найти нужное слово.", en = "We can't go until solve this puzzle. We have only\n % \nto find the answer." },
			textSuccess = new StringLocalized() {  ru = "Путь свободен!", en = "The way is open!" },
			textLost = new StringLocalized() {  ru = "Задание провалено!", en = "You lose!" },
			award = new RecordAward() { money = new Money() { ingame = 5 }, score = 5, item_id = "ID_SOLVER", item_count = 3 },
			timeCooper = 25,
			timeSilver = 10,
			timeGolden = 5
		},
		new SceneData(){
			id = "scene-06",
			visual = "scene-06",
			wordLen = 6,
			person_id = "PERSON_ID_SISTERS",
			title = new StringLocalized() {  ru = "Кладбище\nпяти сестёр", en = "Cemetery of the\nfive systers" },
			task = new StringLocalized() {  ru = "Это призраки сестер! Нам надо развеять их! Для этого надо найти буквы и за\n % \nсложить из них нужное заклятие!", en = "We have to put this ghosts to the rest! To do this we must to find letters and in\n % \ncompose required spell!" },
			textSuccess = new StringLocalized() {  ru = "Призраки упокоены!", en = "The undead have been banished!" },
			textLost = new StringLocalized() {  ru = "Задание провалено!", en = "You lose!" },
			award = new RecordAward() { money = new Money() { ingame = 10 }, score = 10 },
			stepCooper = 8,
			stepSilver = 5,
			stepGolden = 3
		},
		new SceneData(){
			id = "scene-07",
			visual = "scene-07",
			wordLen = 6,
			title = new StringLocalized() {  ru = "Стая летучих\nмышей!", en = "A flock of bats!" },
			task = new StringLocalized() {  ru = "Нам не прорваться через такую стаю! Надо разогнать мышей! Но у нас есть только\n % \nчтобы подобрать нужное слово!", en = "The air is suddenly filled with the flapping of tiny wings - it's a flock of bats! There must be a way to repel these flying bloodsuckers before they drain you completely. You have\n %" },
			textSuccess = new StringLocalized() {  ru = "Мыши улетели! Путь открыт!", en = "The bats have been scattered!" },
			textLost = new StringLocalized() {  ru = "Задание провалено!", en = "You lose!" },
			award = new RecordAward() { money = new Money() { ingame = 10 }, score = 10 },
			stepCooper = 8,
			stepSilver = 5,
			stepGolden = 3
		},
		new SceneData(){
			id = "scene-08",
			visual = "scene-08-bridge",
			wordLen = 6,
			title = new StringLocalized() {  ru = "Впереди пропасть!\nПрохода нет!", en = "There is a bottomless\nchasm ahead!" },
			task = new StringLocalized() {  ru = "В архивах говорилось, что в замке есть проклятый мост! У нас есть всего лишь\n % \nчтобы составить заклинание и снять проклятие!", en = "This is damned bridge! We have to dispel the abysmal curse in\n % \nto go ahead!" },
			textSuccess = new StringLocalized() {  ru = "Проклятие моста снято!", en = "A bridge appears across the chasm!" },
			textLost = new StringLocalized() {  ru = "Заклинание не удалось!", en = "You failed to dispel the curse." },
			award = new RecordAward() { money = new Money() { ingame = 10 }, score = 10 },
			stepCooper = 8,
			stepSilver = 4,
			stepGolden = 2
		},
		new SceneData(){
			id = "scene-09",
			visual = "scene-09",
			wordLen = 6,
			title = new StringLocalized() {  ru = "Надгробный\nкамень", en = "The\nGravestone" },
			task = new StringLocalized() {  ru = "Что делает здесь это надгробие? Нам надо узнать его загадку и в течение\n % \nубрать с дороги.", en = "What does this gravestone on the way? We have to solve this puzzle and remove it in\n % \n" },
			textSuccess = new StringLocalized() {  ru = "Путь свободен!", en = "The way is open!" },
			textLost = new StringLocalized() {  ru = "Задание провалено!", en = "You lose!" },
			award = new RecordAward() { money = new Money() { ingame = 10 }, score = 10 },
			stepCooper = 8,
			stepSilver = 4,
			stepGolden = 2
		},
		new SceneData(){
			id = "scene-10",
			visual = "scene-10-key",
			epilogue = "scene-10-epilogue",
			person_id = "PERSON_ID_CHILD1",
			wordLen = 6,
			title = new StringLocalized() {  ru = "Найден первый\nподросток!", en = "You've found\nthe first victim!" },
			task = new StringLocalized() {  ru = "На дереве, привязанный за ноги, висит первый подросток! Если мы не успеем снять его за\n % \nто парень может погибнуть!", en = "He is tied up and hangs upside down, and he is bleeding profusely. The time is running out - help him in\n % \nbefore he dies!" },
			textSuccess = new StringLocalized() {  ru = "Спасен первый подросток!", en = "You've saved him!" },
			textLost = new StringLocalized() {  ru = "Подросток погиб...", en = "The hapless teenager dies..." },
			award = new RecordAward() { money = new Money() { ingame = 15 }, score = 15 },
			timeCooper = 20,
			timeSilver = 10,
			timeGolden = 5
		},
		new SceneData(){
			id = "scene-11",
			wordLen = 6,
			title = new StringLocalized() {  ru = "Гром и молния!\nОпять летучие мыши!", en = "Another\nflock of bats!" },
			task = new StringLocalized() {  ru = "Возможно, на этот раз справиться с ними нам поможет непогода! У нас есть\n % \nчтобы очистить дорогу.", en = "To make matters worse, the weather suddenly turns real bad real fast! You have\n % \nto deal with the problem." },
			textSuccess = new StringLocalized() {  ru = "Мыши улетели! Путь открыт!", en = "The bats have been scattered!" },
			textLost = new StringLocalized() {  ru = "Задание провалено!", en = "You lose!" },
			award = new RecordAward() { money = new Money() { ingame = 10 }, score = 15 },
			stepCooper = 7,
			stepSilver = 4,
			stepGolden = 2
		},
		new SceneData(){
			id = "scene-12",
			wordLen = 6,
			person_id = "PERSON_ID_ELECTRO",
			title = new StringLocalized() {  ru = "Электрический\nпризрак!", en = "A lightning-infused ghost!\nHow is this possible?!" },
			task = new StringLocalized() {  ru = "Призрак наэлектризован и в него постоянно бьют молнии! Необходимо за\n % \nнайти заклинание, чтобы проскочить дальше!", en = "It seems that ghosts attract lightning and feed off it! You have\n % \nmake it go away!" },
			textSuccess = new StringLocalized() {  ru = "Путь свободен!", en = "The way is open!" },
			textLost = new StringLocalized() {  ru = "Задание провалено!", en = "You lose!" },
			award = new RecordAward() { money = new Money() { ingame = 10 }, score = 15 },
			stepCooper = 6,
			stepSilver = 3,
			stepGolden = 2
		},
		new SceneData(){
			id = "scene-13",
			wordLen = 6,
			title = new StringLocalized() {  ru = "Дорога\nв огне!!", en = "The road\nis on fire!" },
			task = new StringLocalized() {  ru = "Огонь призрачный, но жжет как настоящий... Ну что же, ищем буквы и за\n % \nсоставляем заклинание, чтобы потушить его!", en = "This fire is illusion but the heat is real... Okey. We have to find the letters and in\n % \ncompose the spell to choke it!" },
			textSuccess = new StringLocalized() {  ru = "Путь свободен!", en = "The way is open!" },
			textLost = new StringLocalized() {  ru = "Задание провалено!", en = "You lose!" },
			award = new RecordAward() { money = new Money() { ingame = 10 }, score = 15 },
			stepCooper = 6,
			stepSilver = 3,
			stepGolden = 2
		},
		new SceneData(){
			id = "scene-14",
			visual = "scene-14-4",
			wordLen = 6,
			person_id = "PERSON_ID_WEREWOLF",
			title = new StringLocalized() {  ru = "Осторожно!\nОборотень!", en = "Beware of the\nwerewolf!" },
			task = new StringLocalized() {  ru = "Замок уже совсем близко, но путь преградил огромный оборотень! И у нас есть всего\n % \nчтобы найти заклинание и обезвредить эту тварь!", en = "The castle is only steps away, but a huge werewolf blocked you way... We have compose the magic word in\n % \nto kill this monster!" },
			textSuccess = new StringLocalized() {  ru = "Оборотень побежден!", en = "The werewolf has been banished!" },
			textLost = new StringLocalized() {  ru = "Ты не успел...", en = "The mighty jaws close\naround your neck..." },
			award = new RecordAward() { money = new Money() { ingame = 10 }, score = 15 },
			timeCooper = 15,
			timeSilver = 6,
			timeGolden = 3
		},
		new SceneData(){
			id = "scene-15",
			visual = "scene-15-5",
			epilogue = "scene-15-epilogue",
			wordLen = 6,
			title = new StringLocalized() {  ru = "Вход в замок\nМастера Заклинаний", en = "Entrance to the Castle\nof the Spellmaster" },
			task = new StringLocalized() {  ru = "Двери закрыты очередным проклятием. Чтобы снять его, надо отыскать буквы и за\n % \nнайти нужное заклятье!", en = "The main entrance is magically locked, and there is not much time to compose the word and unlock it. You have\n %" },
			textSuccess = new StringLocalized() {  ru = "Вход в замок открыт!", en = " You've opened the door!" },
			textLost = new StringLocalized() {  ru = "Проклятье! Не успели!", en = "The time has run out!" },
			award = new RecordAward() { money = new Money() { ingame = 10 }, score = 20 },
			timeCooper = 10,
			timeSilver = 5,
			timeGolden = 3
		},
		new SceneData(){
			id = "scene-16",
			visual = "scene-16",
			required_stars = 40,
			level_cost = new Money() { ingame  = 100 },
			wordLen = 7,
			title = new StringLocalized() {  ru = "Холл\nпроклятого замка", en = "Inside the\ndamned castle." },
			task = new StringLocalized() {  ru = "Ну что же, мы внутри дома! У нас есть только\n % \nчтобы найти слово и открыть дверь. Но вот где искать буквы?", en = "The vestibule seethes with a dark energy. Will you find all the letters in these unsettling conditions? You only have\n %" },
			textSuccess = new StringLocalized() {  ru = "Проход открыт!", en = "The way is open!" },
			textLost = new StringLocalized() {  ru = "Это провал!", en = "You lose!" },
			award = new RecordAward() { money = new Money() { ingame = 15 }, score = 20 },
			stepCooper = 8,
			stepSilver = 5,
			stepGolden = 3
		},
		new SceneData(){
			id = "scene-17",
			visual = "scene-17",
			wordLen = 7,
			title = new StringLocalized() {  ru = "Картина\nс секретом", en = "Picture\nwith secret" },
			task = new StringLocalized() {  ru = "Нам необходимо открыть секрет этой картины, а затем за\n % \nубрать её с дороги!", en = "We have to find the secret of this picture and then in\n % \nremove it from the way!" },
			textSuccess = new StringLocalized() {  ru = "Проход открыт!", en = "The way is open!" },
			textLost = new StringLocalized() {  ru = "Задание провалено!", en = "You lose!" },
			award = new RecordAward() { money = new Money() { ingame = 15 }, score = 20 },
			stepCooper = 8,
			stepSilver = 5,
			stepGolden = 3
		},
		new SceneData(){
			id = "scene-18",
			visual = "scene-18",
			wordLen = 7,
			title = new StringLocalized() {  ru = "Пустая\nкомната", en = "An empty\nroom" },
			task = new StringLocalized() {  ru = "Комната совершенно пуста, значит разгадку надо искать прямо в воздухе!\nНам надо успеть за\n % \nнайти заклинание!", en = "This room is completely barren, but the air in it is literally bubbling with magic. You have to harness it and compose a difficult word in\n % \nto pass through." },
			textSuccess = new StringLocalized() {  ru = "Проход открыт!", en = "The way is open!" },
			textLost = new StringLocalized() {  ru = "Проклятье! Не успели!", en = "You lose!" },
			award = new RecordAward() { money = new Money() { ingame = 15 }, score = 20 },
			stepCooper = 7,
			stepSilver = 5,
			stepGolden = 3
		},
		new SceneData(){
			id = "scene-19",
			visual = "scene-19-portrait",
			wordLen = 7,
			person_id = "PERSON_ID_PORTRAIT",
			title = new StringLocalized() {  ru = "Портрет\nграфа Дракулы", en = "Count Dracula's\nportrait" },
			task = new StringLocalized() {  ru = "Похоже, что фрагменты портрета перемешаны. Надо расставить их по местам, чтобы в течение\n % \nотыскать заклинание!", en = "Someone has sliced the portrait and remixed the fragments. You must to restore portrait and then guess the spell in\n %" },
			textSuccess = new StringLocalized() {  ru = "Проход открыт!", en = "The way is open" },
			textLost = new StringLocalized() {  ru = "Провал!", en = "You lose!" },
			award = new RecordAward() { money = new Money() { ingame = 15 }, score = 20 },
			stepCooper = 7,
			stepSilver = 5,
			stepGolden = 3
		},
		new SceneData(){
			id = "scene-20",
			visual = "scene-20",
			wordLen = 7,
			title = new StringLocalized() {  ru = "Комната с громом\nи молниями", en = "Thunder\nand lightning" },
			task = new StringLocalized() {  ru = "Тут гремит гром и сверкают молнии! Если мы не найдем заклинание за\n % \nто живыми от сюда не выйдем!", en = "From time to time, lightning flashes, accompanied by deafening thunder. Quickly! Compose the spell in\n %"},
			textSuccess = new StringLocalized() {  ru = "Путь открыт!", en = "The way is open!" },
			textLost = new StringLocalized() {  ru = "Проклятье!\nМы все погибнем!", en = "Curse!\nWe'll all be dead!" },
			award = new RecordAward() { money = new Money() { ingame = 15 }, score = 20 },
			stepCooper = 7,
			stepSilver = 5,
			stepGolden = 3
		},
		new SceneData(){
			id = "scene-21",
			visual = "scene-21",
			wordLen = 7,
			person_id = "PERSON_ID_ROSES",
			title = new StringLocalized() {  ru = "Цветы, призрак\nи тишина...", en = "Flowers, silence,\nand a ghost..." },
			task = new StringLocalized() {  ru = "В комнате воняет смертью, а дорогу опять преградил призак! В нашем распоряжении\n % \nчтобы очистить путь!", en = "An intoxicating smell comes from a flowers that grow through cracks in the floor. Put the poignant creature to rest in\n %" },
			textSuccess = new StringLocalized() {  ru = "Проход открыт!", en = "The way is open!" },
			textLost = new StringLocalized() {  ru = "Проклятье! Не успели!", en = "You lose!" },
			award = new RecordAward() { money = new Money() { ingame = 15 }, score = 20 },
			stepCooper = 6,
			stepSilver = 5,
			stepGolden = 3
		},
		new SceneData(){
			id = "scene-22",
			visual = "scene-22",
			wordLen = 7,
			title = new StringLocalized() {  ru = "Огненная дверь\nи черепа", en = "A fiery door\nand skulls!" },
			task = new StringLocalized() {  ru = "Опять это фантомное пламя! Пока не разгорелся большой пожар, надо за\n % \nнайти способ погасить его!", en = "The fire is clearly illusionary, but it starts to expand in your direction! You have\n % \nto quell it!"},
			textSuccess = new StringLocalized() {  ru = "Пламя потушено! Можно идти!", en = "The fire has been put out!" },
			textLost = new StringLocalized() {  ru = "Проклятье! Не успели!", en = "The scorching fire\nengulfs you..." },
			award = new RecordAward() { money = new Money() { ingame = 15 }, score = 20 },
			stepCooper = 6,
			stepSilver = 5,
			stepGolden = 3
		},
		new SceneData(){
			id = "scene-23",
			visual = "scene-23",
			wordLen = 7,
			title = new StringLocalized() {  ru = "Пустой\nприёмный зал", en = "Empty\nreception hall" },
			task = new StringLocalized() {  ru = "Судя по всему, когда то здесь был приёмный зал. Но нам нельзя задерживаться! У нас есть\n % \nчтобы открыть дверь nв следующее помещение!", en = "The hall looks empty, dusty, forgotten. Hurry, but be cautious - at this point a mistake will cost dear. Compose the spell in\n % \nto open the way!" },
			textSuccess = new StringLocalized() {  ru = "Проход открыт!", en = "The way is open!" },
			textLost = new StringLocalized() {  ru = "Проклятье! Не успели!", en = "You lose!" },
			award = new RecordAward() { money = new Money() { ingame = 15 }, score = 20 },
			stepCooper = 6,
			stepSilver = 4,
			stepGolden = 3
		},
		new SceneData(){
			id = "scene-24",
			visual = "scene-24-key",
			epilogue = "scene-24-epilogue",
			person_id ="PERSON_ID_CHILD2",
			wordLen = 7,
			title = new StringLocalized() {  ru = "Найден второй\nподросток!", en = "You've found\nthe second teenager!" },
			task = new StringLocalized() {  ru = "Наконец нашелся второй пленник! Похоже, что мы пришли вовремя: парень связан отравленными веревками, которые его убивают! И если мы не поможем ему за\n % \nто пленник погибнет!", en = "He is bleeding all over, and it seems that the ropes are slowly poisoning him, sapping what remains of his strength. You have\n % \nbefore the boy dies..." },
			textSuccess = new StringLocalized() {  ru = "Пленник спасен!", en = "The boy has been saved!" },
			textLost = new StringLocalized() {  ru = "Пленник погиб...", en = "The boy thrashes and dies." },
			award = new RecordAward() { money = new Money() { ingame = 20 }, score = 25 },
			stepCooper = 5,
			stepSilver = 4,
			stepGolden = 3
		},
		new SceneData(){
			id = "scene-25",
			visual = "scene-25",
			wordLen = 7,
			title = new StringLocalized() {  ru = "Комната с рунами\nна стенах", en = "A room with\nrune-etched walls" },
			task = new StringLocalized() {  ru = "Стены зала покрыты странными рунами. Похоже, именно в них нам на надо за\n % \nнайти ответ, как пройти дальше!", en = "Mysterious runes appear glowing on the walls of this room. The fire spreads through the room, creeping toward you... You have to deal with it in\n %"},
			textSuccess = new StringLocalized() {  ru = "Проход открыт!", en = "You won!" },
			textLost = new StringLocalized() {  ru = "Это провал!", en = "You lose!" },
			award = new RecordAward() { money = new Money() { ingame = 15 }, score = 20 },
			stepCooper = 5,
			stepSilver = 4,
			stepGolden = 3
		},
		new SceneData(){
			id = "scene-26",
			visual = "scene-26",
			wordLen = 7,
			title = new StringLocalized() {  ru = "Рыцарская комната\nс магическими рунами", en = "And still\nmore runes" },
			task = new StringLocalized() {  ru = "Надо же, тут рун еще больше! Неужели они здесь только для того, чтобы спрятать заклинание?\nУ нас есть только\n % \nчтобы найти ответ!", en = "A foreboding sense of premonition hangs thick in the air. The walls are covered with even more glowing runes. You have to deal with this room in\n % \n" },
			textSuccess = new StringLocalized() {  ru = "Проход открыт!", en = "Good job!" },
			textLost = new StringLocalized() {  ru = "Проклятье! Не успели!", en = "You lose!" },
			award = new RecordAward() { money = new Money() { ingame = 15 }, score = 20 },
			timeCooper = 30,
			timeSilver = 15,
			timeGolden = 5
		},
		new SceneData(){
			id = "scene-27",
			visual = "scene-27",
			wordLen = 7,
			title = new StringLocalized() {  ru = "Стражи\nкровавого зала", en = "A place\nof murder" },
			task = new StringLocalized() {  ru = "Судя по кровавым следам, тут произошло не одно убийство. Надо скорее идти дальше. За\n % \nмы должны найти заклинание, чтобы открыть дверь.", en = "An aura of evil hangs thick in the air of this room. Judging by bloodstains on the walls, lives have been taken here... Compose the spell in\n % \nbefore whoever committed these grisly murders returns!" },
			textSuccess = new StringLocalized() {  ru = "Проход открыт!", en = "You did it!" },
			textLost = new StringLocalized() {  ru = "Провал!", en = "You lose!" },
			award = new RecordAward() { money = new Money() { ingame = 15 }, score = 20 },
			timeCooper = 25,
			timeSilver = 10,
			timeGolden = 5
		},
		new SceneData(){
			id = "scene-28",
			visual = "scene-28-key",
			wordLen = 7,
			title = new StringLocalized() {  ru = "Странные\nпортреты", en = "A jumble\nof portraits" },
			task = new StringLocalized() {  ru = "Фрагменты портретов перепутаны! Вероятно, нужно расставить их по местам. И у нас есть только\n % \nчтобы отыскать заклинание!", en = "Even fragmentary, the portraits radiate unholiness. What they depict must be truly monstrous, but it is necessary to restore them! Afterwards, there will be\n % \nto compose the magic word." },
			textSuccess = new StringLocalized() {  ru = "Путь открыт!", en = "The way is open!" },
			textLost = new StringLocalized() {  ru = "Провал!", en = "You lose!" },
			award = new RecordAward() { money = new Money() { ingame = 15 }, score = 20 },
			timeCooper = 20,
			timeSilver = 10,
			timeGolden = 3
		},
		new SceneData(){
			id = "scene-29",
			visual = "scene-29",
			wordLen = 7,
			title = new StringLocalized() {  ru = "Пустая\nокровавленная комната", en = "Getting close\nto the heart of evil" },
			task = new StringLocalized() {  ru = "Опять пустая комната! Надо придумать, где нам искать спрятанные буквы, и как это успеть за\n % ", en = "Walls glow ominously with etched runes, and the air seems to be brimming with magic. Can you compose the word that unravels this place? You have to do it in\n %"},
			textSuccess = new StringLocalized() {  ru = "Путь открыт!", en = "The way is open!" },
			textLost = new StringLocalized() {  ru = "Провал!", en = "You lose!" },
			award = new RecordAward() { money = new Money() { ingame = 15 }, score = 20 },
			timeCooper = 15,
			timeSilver = 8,
			timeGolden = 3
		},
		new SceneData(){
			id = "scene-30",
			visual = "scene-30-key",
			epilogue = "scene-30-epilogue",
			person_id = "PERSON_ID_DUNGEON",
			wordLen = 7,
			title = new StringLocalized() {  ru = "Вход\nв подземелье", en = "Entrance\nto the dungeon" },
			task = new StringLocalized() {  ru = "Похоже, у нас проблемы! Дорогу преградил призрак хозяина замка, а вход закрыт стальной решеткой. Будем надеяться, что за\n % \nмы успеем изгнать призрака и открыть решетку!", en = "An apparition unlike any you've seen hovers, glaring at you. Her regal bearing and dignified demeanor give her away as the owner of this castle. This is it. You have to compose the word in\n %" },
			textSuccess = new StringLocalized() {  ru = "Путь открыт!", en = "The way is open!" },
			textLost = new StringLocalized() {  ru = "Провал!", en = "You lose!" },
			award = new RecordAward() { money = new Money() { ingame = 15 }, score = 25 },
			timeCooper = 10,
			timeSilver = 6,
			timeGolden = 3
		},
		new SceneData(){
			id = "scene-31",
			visual = "scene-31",
			wordLen = 8,
			required_stars = 75,
			level_cost = new Money() { ingame  = 150 },
			title = new StringLocalized() {  ru = "Подземелье\nзамка", en = "Catacomb\nof the castle." },
			task = new StringLocalized() {  ru = "А вот и мрачные подземелья замка. Как обычно дверь закрыта. У нас есть\n n % \nчтобы открыть её.", en = "This is a basement of the castle. As usually the doors is closed. We have\n n % \nto open it!" },
			textSuccess = new StringLocalized() {  ru = "Путь открыт!", en = "The way is open!" },
			textLost = new StringLocalized() {  ru = "Провал!", en = "You lose!" },
			award = new RecordAward() { money = new Money() { ingame = 20 }, score = 25 },
			stepCooper = 7,
			stepSilver = 5,
			stepGolden = 3
		},
		new SceneData(){
			id = "scene-32",
			visual = "scene-32",
			wordLen = 8,
			title = new StringLocalized() {  ru = "Коридор\nлетающих призраков", en = "Hall of the\nflying ghosts" },
			task = new StringLocalized() {  ru = "Опять закрытая двень. Возможно, открыть её помогут рубильники на стенах. А затем у нас будет\n % \nчтобы найти ключевое слово.", en = "In the hall are some switchers. They must help us to open the door. Then we'll have\n % \nto find the word." },
			textSuccess = new StringLocalized() {  ru = "Путь открыт!", en = "The way is open!" },
			textLost = new StringLocalized() {  ru = "Провал!", en = "You lose!" },
			award = new RecordAward() { money = new Money() { ingame = 20 }, score = 25 },
			stepCooper = 7,
			stepSilver = 5,
			stepGolden = 3
		},
		new SceneData(){
			id = "scene-33",
			visual = "scene-33",
			wordLen = 8,
			title = new StringLocalized() {  ru = "Искаженная\nреальность", en = "Distorted\nreality" },
			task = new StringLocalized() {  ru = "В этом зале явные проблемы с реальностью. Надо решить их, а затем за\n % \nнайти заветное слово.", en = "Something happened with reality in this hall. We have to fix this and then in\n % \nfind the word." },
			textSuccess = new StringLocalized() {  ru = "Путь открыт!", en = "The way is open!" },
			textLost = new StringLocalized() {  ru = "Провал!", en = "You lose!" },
			award = new RecordAward() { money = new Money() { ingame = 20 }, score = 25 },
			stepCooper = 6,
			stepSilver = 5,
			stepGolden = 3
		},
		new SceneData(){
			id = "scene-34",
			visual = "scene-34",
			wordLen = 8,
			title = new StringLocalized() {  ru = "Огненный\nкотел", en = "Fire pot" },
			task = new StringLocalized() {  ru = "Огонь в котле кормится призраками. Если это прекратить, загадка зала может быть решена, и у нас будет\n % \nчтобы найти ключевое слово.", en = "Ghosts support fire in the pot. If we stop this we'll get\n % \nto find the secret word!" },
			textSuccess = new StringLocalized() {  ru = "Путь открыт!", en = "The way is open!" },
			textLost = new StringLocalized() {  ru = "Провал!", en = "You lose!" },
			award = new RecordAward() { money = new Money() { ingame = 20 }, score = 25 },
			stepCooper = 6,
			stepSilver = 5,
			stepGolden = 3
		},
		new SceneData(){
			id = "scene-35",
			visual = "scene-35",
			wordLen = 8,
			title = new StringLocalized() {  ru = "Железный\nзанавес", en = "Iron gates" },
			task = new StringLocalized() {  ru = "Этот занавес уже содержит ключи к выходу. Надо найти их и за\n % \nподобрать ключевое слово!", en = "It's seems this gates contains keys. We have to find these keys and in\n % \ncompose the keyword!" },
			textSuccess = new StringLocalized() {  ru = "Путь открыт!", en = "The way is open!" },
			textLost = new StringLocalized() {  ru = "Провал!", en = "You lose!" },
			award = new RecordAward() { money = new Money() { ingame = 20 }, score = 25 },
			stepCooper = 5,
			stepSilver = 4,
			stepGolden = 3
		},
		new SceneData(){
			id = "scene-36",
			visual = "scene-36",
			wordLen = 8,
			required_stars = 100,
			level_cost = new Money() { ingame  = 150 },
			title = new StringLocalized() {  ru = "Зал\nс фонарями", en = "Hall with\nlanterns" },
			task = new StringLocalized() {  ru = "Фонари явно содержат ключи к слову, но рубильники тут тоже не зря. А на поиска слова у нас будет\n % ", en = "Lantarns contain keys. But what for switchers are here? We have\n % \nto solve this secret." },
			textSuccess = new StringLocalized() {  ru = "Путь открыт!", en = "The way is open!" },
			textLost = new StringLocalized() {  ru = "Провал!", en = "You lose!" },
			award = new RecordAward() { money = new Money() { ingame = 20 }, score = 30 },
			timeCooper = 30,
			timeSilver = 10,
			timeGolden = 5
		},
		new SceneData(){
			id = "scene-37",
			visual = "scene-37",
			wordLen = 8,
			title = new StringLocalized() {  ru = "Котелок\nалхимика", en = "Alchemy pot" },
			task = new StringLocalized() {  ru = "Ответ явно кроется в котелке, но открыться ему мешают призраки. У нас есть\n % \nчтобы найти ответ.", en = "This pot contains answer. But ghosts prevent it to appear. We have\n % \nto solve this problem." },
			textSuccess = new StringLocalized() {  ru = "Путь открыт!", en = "The way is open!" },
			textLost = new StringLocalized() {  ru = "Провал!", en = "You lose!" },
			award = new RecordAward() { money = new Money() { ingame = 20 }, score = 30 },
			timeCooper = 25,
			timeSilver = 10,
			timeGolden = 5
		},
		new SceneData(){
			id = "scene-38",
			visual = "scene-38",
			wordLen = 8,
			title = new StringLocalized() {  ru = "Фонари\nс секретом", en = "Lanterns\nwith secrets" },
			task = new StringLocalized() {  ru = "У нас есть\n % \nна поиск слова. А найти буквы нам помогут фонари, если мы сможем их зажечь.", en = "We have\n % \nto compose the word. But we must to fire lanterns to find the letters." },
			textSuccess = new StringLocalized() {  ru = "Путь открыт!", en = "The way is open!" },
			textLost = new StringLocalized() {  ru = "Провал!", en = "You lose!" },
			award = new RecordAward() { money = new Money() { ingame = 20 }, score = 30 },
			timeCooper = 25,
			timeSilver = 10,
			timeGolden = 5
		},
		new SceneData(){
			id = "scene-39",
			visual = "scene-39",
			wordLen = 8,
			title = new StringLocalized() {  ru = "Зал\nКрасной Кнопки", en = "Hall of the\nRed Button" },
			task = new StringLocalized() {  ru = "Чтобы открыть дверь, нужно за\n % \nотгадать слово. Но зачем тут красная кнопка?", en = "To open the door we in\n % \ncompose the keyword. But what does this Red Button here?" },
			textSuccess = new StringLocalized() {  ru = "Путь открыт!", en = "The way is open!" },
			textLost = new StringLocalized() {  ru = "Провал!", en = "You lose!" },
			award = new RecordAward() { money = new Money() { ingame = 20 }, score = 30 },
			timeCooper = 20,
			timeSilver = 10,
			timeGolden = 5
		},
		new SceneData(){
			id = "scene-40",
			visual = "scene-40",
			wordLen = 8,
			title = new StringLocalized() {  ru = "Факельный\nзал", en = "Hall\nof the torches." },
			task = new StringLocalized() {  ru = "У нас есть целых\n % \nчтобы собрать заветное слово. Но сначала надо зажечь факелы.", en = "We have\n % \nto find the secret word. But we have to light torches first!" },
			textSuccess = new StringLocalized() {  ru = "Путь открыт!", en = "The way is open!" },
			textLost = new StringLocalized() {  ru = "Провал!", en = "You lose!" },
			award = new RecordAward() { money = new Money() { ingame = 20 }, score = 30 },
			timeCooper = 20,
			timeSilver = 10,
			timeGolden = 5
		},
		new SceneData(){
			id = "scene-41",
			visual = "scene-41",
			wordLen = 9,
			required_stars = 120,
			level_cost = new Money() { ingame  = 150 },
			title = new StringLocalized() {  ru = "Витражный\nзал", en = "Hall with the\nstained-glass window" },
			task = new StringLocalized() {  ru = "Чтобы открыть проход, надо разбить витраж и за\n % \nнайти секретное слово. Вот только где витраж?", en = "To open the way we have to brake stained-glass and in\n % \nfind the secret word. But where is window?" },
			textSuccess = new StringLocalized() {  ru = "Путь открыт!", en = "The way is open!" },
			textLost = new StringLocalized() {  ru = "Провал!", en = "You lose!" },
			award = new RecordAward() { money = new Money() { ingame = 20 }, score = 30 },
			stepCooper = 8,
			stepSilver = 6,
			stepGolden = 4
		},
		new SceneData(){
			id = "scene-42",
			visual = "scene-42",
			wordLen = 9,
			title = new StringLocalized() {  ru = "Загадка\nскелета", en = "Skeleton\npuzzle" },
			task = new StringLocalized() {  ru = "На поиск слова у нас есть\n % \nНо сначала надо собрать этот скелет и найти буквы.", en = "We have\n % \nto compose the word. But we have to compose this skeleton first." },
			textSuccess = new StringLocalized() {  ru = "Путь открыт!", en = "The way is open!" },
			textLost = new StringLocalized() {  ru = "Провал!", en = "You lose!" },
			award = new RecordAward() { money = new Money() { ingame = 20 }, score = 30 },
			stepCooper = 6,
			stepSilver = 5,
			stepGolden = 3
		},
		new SceneData(){
			id = "scene-43",
			visual = "scene-43",
			prologue = "scene-43-prologue",
			epilogue = "scene-43-epilogue",
			person_id = "PERSON_ID_CHILD3",
			wordLen = 9,
			title = new StringLocalized() {  ru = "Третья\nпленница", en = "The third\ncaptive" },
			task = new StringLocalized() {  ru = "Хелен заперта в клетке и сильно напугана! У нас есть\n % \nчтобы спасти её!.", en = "Here is Helen! She is locked in the cage! We have\n % \nto rescure her!" },
			textSuccess = new StringLocalized() {  ru = "Девушка спасена!", en = "We rescured the girl!" },
			textLost = new StringLocalized() {  ru = "Полный провал!", en = "You lose!" },
			award = new RecordAward() { money = new Money() { ingame = 20 }, score = 30 },
			stepCooper = 5,
			stepSilver = 4,
			stepGolden = 3
		},
		new SceneData(){
			id = "scene-44",
			visual = "scene-44",
			wordLen = 10,
			title = new StringLocalized() {  ru = "Черепной зал", en = "Hall of the skulls" },
			task = new StringLocalized() {  ru = "Мы должны найти слово за\n % \nА найти буквы нам помогут черепа на цепях!", en = "We have to find the secret word in\n % \nAnd this skulls help us to find the letters!" },
			textSuccess = new StringLocalized() {  ru = "Путь открыт!", en = "The way is open!" },
			textLost = new StringLocalized() {  ru = "Провал!", en = "You lose!" },
			award = new RecordAward() { money = new Money() { ingame = 20 }, score = 30 },
			stepCooper = 8,
			stepSilver = 6,
			stepGolden = 4
		},
		new SceneData(){
			id = "scene-45",
			visual = "scene-45",
			wordLen = 10,
			title = new StringLocalized() {  ru = "Выход\nиз подземелья", en = "Exit from the\nbasement" },
			task = new StringLocalized() {  ru = "Опять хозяин замка? Надо сжечь его, а потом у нас будет\n % \nчтобы собрать ключевое слово.", en = "Is this master of the castle again? We have to burn him! And then we'll have\n % \nto quit!" },
			textSuccess = new StringLocalized() {  ru = "Путь открыт!", en = "The way is open!" },
			textLost = new StringLocalized() {  ru = "Провал!", en = "You lose!" },
			award = new RecordAward() { money = new Money() { ingame = 30 }, score = 30 },
			stepCooper = 5,
			stepSilver = 4,
			stepGolden = 3
		}
	};

	/// <summary>
	/// Ignores level and returns null for every input, so any caller must treat the result as
	/// absent.
	/// </summary>
	public static SceneData getDefaultScene(int level) {
        return null;
    }

	/// <summary>
	/// Index-based lookup into the play-order array, where index 0 is scene-01.
	/// </summary>
	public static SceneData getSCENE(int index)
	{
		// Both bounds are checked, so a negative or too-large index such as -1 or SCENES.Length
		// returns null instead of throwing IndexOutOfRangeException.
		if (index >= 0 && index < SCENES.Length) {
			return SCENES[index];
		}
		return null;
	}

	/// <summary>
	/// Linear scan by id whose cost grows with the table; == on strings is an ordinal,
	/// case-sensitive comparison, so "Scene-01" would not match "scene-01".
	/// </summary>
	public static SceneData getSCENE(string scene_id)
	{
		// The scan walks the array in play order, so if two entries ever shared an id the earlier
		// one would always win and the later one could never be fetched by id.
		foreach (SceneData data in SCENES) {
			// A null scene_id matches nothing because every entry sets id, so the loop runs out
			// and the method returns null.
			if (data.id == scene_id) {
				return data;
			}
		}

		// Unknown or null ids end here, so callers must check the result before dereferencing it.
		return null;
	}

	/// <summary>
	/// Same value as GetScenesCount; either works as the exclusive upper bound for getSCENE(int).
	/// </summary>
	public static int getSCENESLen()
	{
		return SCENES.Length;
	}

	/// <summary>
	/// Decides from progress alone whether a scene can be opened. The first scene is always open,
	/// and any later one needs the scene directly before it in the array to have a stored result
	/// with at least one star. Trace: scene-03 has index 2, so the method reads the results for
	/// scene-02, and no record or a record with stars 0 gives false. Medal thresholds,
	/// required_stars and level_cost play no part in this decision.
	/// </summary>
	public static bool Available(string scene_id) {
		// GetSceneIndex gives -1 for an unknown id. -1 fails the index > 0 test below and passes
		// the later length test, so an unknown id ends up returning true.
		int index = GetSceneIndex(scene_id);
		// index > 0 skips scene-01, which has no predecessor, and keeps index - 1 a valid
		// position.
		if (index > 0 && index < SCENES.Length) {
			// Only the immediately previous scene is consulted; scenes further back are not
			// rechecked.
			RecordResult prev = ACCOUNT.GetResults(SCENES[index - 1].id);
			// A missing record and a zero-star record both lock the scene; null is tested first,
			// so stars is never read from a null record.
			if (prev == null || prev.stars < 1) return false;
		}

		if (index + 1 > SCENES.Length) return false;

		// Reached for scene-01, for any later scene whose predecessor has at least one star, and
		// for an id not in the table.
		return true;
	}

	/// <summary>
	/// Position of the first entry with a matching id, or -1 when none matches; Available relies on
	/// -1 falling outside its index &gt; 0 range.
	/// </summary>
	public static int GetSceneIndex(string scene_id) {
		// Uses the same ordinal, case-sensitive comparison and first-match rule as
		// getSCENE(string), so both agree on which entry an id means.
		for (int i = 0; i < SCENES.Length; i++) {
			if (SCENES[i].id == scene_id) return i;
		}
		return -1;
	}

	/// <summary>
	/// Finds the furthest scene the player can play: the highest index whose own result has stars
	/// or whose predecessor's result has stars, defaulting to scene-01. It scans every entry rather
	/// than stopping at the first gap, so a starred scene far ahead wins even if earlier ones lack
	/// stars. Example: scene-01 has 2 stars, scene-02 has 1 and nothing after has a result. Index 1
	/// picks scene-02 for its own stars, index 2 picks scene-03 because scene-02 has stars, and
	/// index 3 keeps scene-03 since neither scene-04 nor scene-03 has a result.
	/// </summary>
	public static SceneData GetLastAvailableScene() {
		// Start value for a player with no results; indexing SCENES[0] needs the table to be
		// non-empty.
		SceneData lastScene = SCENES[0];
		// Starting at 1 means SCENES[i-1] is always a valid predecessor.
		for (int i = 1; i < SCENES.Length; i++ ) {
			// Each record is fetched twice across the loop, once as res here and again as prev on
			// the next pass. Either lookup may give null.
			RecordResult res = ACCOUNT.GetResults( SCENES[i].id );
			RecordResult prev = ACCOUNT.GetResults(SCENES[i-1].id);

			// A scene already cleared with at least one star becomes the new candidate.
			if (res != null && res.stars > 0) {
				// Assignment rather than return: a later index can still replace it, so the loop
				// always covers the whole table.
				lastScene = SCENES[i];
			} else if(res == null || res.stars < 1) {
				// Otherwise the scene is still a candidate if its predecessor is cleared, matching
				// the unlock rule in Available.
				if (prev != null && prev.stars > 0) {
					// This is the next scene to play: unlocked but not yet starred.
					lastScene = SCENES[i];
				}
			}
		}

		// Never null, since lastScene starts as SCENES[0] and is only ever replaced by another
		// entry of the table.
		return lastScene;
	}

	/// <summary>
	/// Collects person_id values in play order, skipping entries without one; duplicates would be
	/// kept. With the current table that gives ten ids, from PERSON_ID_GHOST at scene-03 to
	/// PERSON_ID_CHILD3 at scene-43.
	/// </summary>
	public static string[] GetPersonIds() {
		List<string> person_ids = new List<string>();
		for (int i = 0; i < SCENES.Length; i ++) {
			SceneData data = SCENES[i];
			// Only null is skipped; an empty string would be kept as an id.
			if (data.person_id != null) person_ids.Add(data.person_id);
		}

		// Returns null rather than an empty array when no scene names a person, so callers must
		// null-check.
		if (person_ids.Count < 1) return null;

		// Copies into a fresh array, so a caller that changes the result touches neither the
		// temporary list nor the table.
		string[] res = new string[person_ids.Count];
		for (int i = 0; i < person_ids.Count; i++) {
			res[i] = person_ids[i];
		}

		return res;
	}

	/// <summary>
	/// Total score awarded by all scenes before the given 1-based level, i.e. the first level - 1
	/// entries. Example: level 4 sums scene-01 to scene-03, 5 + 5 + 5 = 15. Level 1, 0 or any
	/// negative value gives 0 because the loop bound is not positive.
	/// </summary>
	public static int GetScore(int level) {
		// Starts at 0, which is also the result when no scene comes before the level.
		int score = 0;
		// Mathf.Min caps the count at the table length, so a level past the last scene sums every
		// award without going out of range.
		for (int i = 0; i < Mathf.Min(SCENES.Length, level - 1); i ++) {
			// Adds award.score only, leaving out money and item rewards; every entry sets award,
			// so it is not null here.
			score += SCENES[i].award.score;
		}

		return score;
	}

	/// <summary>
	/// Returns the same fixed table length as getSCENESLen.
	/// </summary>
	public static int GetScenesCount() {
		return SCENES.Length;
	}
}
