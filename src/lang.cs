/*
 * Holds the game's interface text as lookup tables. Each public field is a Dictionary from a
 * language code to the text for one label, so a caller picks the field for the label and indexes
 * it with the current code. Every table uses the same ten keys: en, zh, zh_tw, pt, de, sv, ru, ko,
 * fr and jp. langShowName maps those same keys to each language's own name. Every table is built
 * by a collection initializer when the class is first initialized, and nothing in the class
 * changes them afterwards.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Because the class is static, each table exists once and is shared by all callers. The fields are
/// not readonly, so assigning a new dictionary to a field, or adding a key through it, changes the
/// text every caller sees. Indexing with a code a table lacks, such as "ja" or "zh-TW" instead of
/// "jp" or "zh_tw", throws KeyNotFoundException, while TryGetValue returns false. Keys use the
/// default case-sensitive ordinal comparer, so "EN" misses as well.
/// </summary>
public static class Lang{

	/// <summary>
	/// Maps each supported code to the name of that language written in the language itself, in the
	/// form a language picker would list it. Its key set matches every other table here, so it can
	/// serve as the list of codes to check a stored choice against. Dictionary does not promise an
	/// enumeration order, so a menu built by iterating this table should not rely on entries coming
	/// out in the written order.
	/// </summary>
	public static Dictionary<string,string> langShowName = new Dictionary<string,string> {
		{"en", "English"},
		{"zh", "简体中文"},
		{"zh_tw", "繁體中文"},
		{"pt", "Português"},
		{"de", "Deutsch"},
		{"sv", "Svenska"},
        {"ru","русский"},
        {"ko","한국어"},
        {"fr","Français"},
		{"jp", "日本語"}
	};

	/// <summary>
	/// The en value ends with a space, as do the en values of settlingNow and changeName, while the
	/// other languages have none. A comparison such as label text == "Endless Mode" therefore fails
	/// for English unless the text is trimmed first.
	/// </summary>
	public static Dictionary<string,string> endlessMode = new Dictionary<string,string>{
		{"en", "Endless Mode "},
		{"zh", "无尽模式"},
		{"zh_tw", "無盡模式"},
		{"pt", "Infinito"},
		{"de", "Endloser"},
		{"sv", "Ändlöst läge"},
        {"ru","Бесконечный"},
        {"ko","무한 모드"},
        {"fr","Mode infini"},
		{"jp", "無制限"}
	};

	/// <summary>
	/// The jp value here equals the jp value of time, and the jp value of propsMode equals that of
	/// props. Text read back from a label therefore cannot always be traced to a single table.
	/// </summary>
	public static Dictionary<string,string> timeMode = new Dictionary<string,string>{
		{"en", "Time Mode"},
		{"zh", "限时模式"},
		{"zh_tw", "限時模式"},
		{"pt", "Tempo"},
		{"de", "Zeitmodus"},
		{"sv", "Tidsläge"},
        {"ru", "Временный"},
        {"ko","시간 모드"},
        {"fr","Mode heure"},
		{"jp", "制限時間"}
	};

	/// <summary>
	/// A collection initializer calls Add for each pair, so writing the same code twice in any
	/// table throws ArgumentException while the class initializes. The first access to any Lang
	/// member then fails with TypeInitializationException, not only access to the faulty table.
	/// </summary>
	public static Dictionary<string,string> propsMode = new Dictionary<string,string>{
		{"en", "Props Mode"},
		{"zh", "道具模式"},
		{"zh_tw", "道具模式"},
		{"pt", "de Acessórios"},
		{"de", "Requisiten"},
		{"sv", "Rekvisita läge"},
        {"ru","Реквизитный"},
        {"ko","장비 모드"},
        {"fr","Mode Props"},
		{"jp", "アイテム"}
	};

	/// <summary>
	/// To add a label, copy an existing table and keep all ten codes. A missing code shows up only
	/// as a KeyNotFoundException when that label is displayed in that language, not when the class
	/// loads.
	/// </summary>
	public static Dictionary<string,string> settlingNow = new Dictionary<string,string>{
		{"en", "Settling now "},
		{"zh", "正在结算中"},
		{"zh_tw", "結算中"},
		{"pt", "Configurando"},
		{"de", "Jetzt abrechnen"},
		{"sv", "Avgörande läge"},
        {"ru", "В процессе расчета"},
        {"ko","결산 중"},
        {"fr","S'installer maintenant"},
		{"jp", "決済中"}
	};

	/// <summary>
	/// Adding an eleventh language means adding its code to langShowName and to every table such as
	/// this one. Any table left without the new code throws when its label is fetched in that
	/// language.
	/// </summary>
	public static Dictionary<string,string> changeName = new Dictionary<string,string>{
		{"en", "Change Name "},
		{"zh", "更换名称"},
		{"zh_tw", "更換名稱"},
		{"pt", "Renomear"},
		{"de", "Name wechseln"},
		{"sv", "Byta namn"},
        {"ru", "Изменить имя"},
        {"ko","명칭 변경"},
        {"fr","Canger de Nom"},
		{"jp", "名前変更"}
	};

	public static Dictionary<string,string> exit = new Dictionary<string,string>{
		{"en", "Exit"},
		{"zh", "退出"},
		{"zh_tw", "退出"},
		{"pt", "Sair"},
		{"de", "Ausgang"},
		{"sv", "Utgång"},
        {"ru", "Выйти"},
        {"ko","종료"},
        {"fr","Sortie"},
		{"jp", "キャンセル"}
	};

	public static Dictionary<string,string> retry = new Dictionary<string,string>{
		{"en", "Retry"},
		{"zh", "重试"},
		{"zh_tw", "重試"},
		{"pt", "Tentar"},
		{"de", "erneut"},
		{"sv", "Försök igen"},
        {"ru", "Повторить"},
        {"ko","재시도"},
        {"fr","Réesayer"},
		{"jp", "リトライ"}
	};

	/// <summary>
	/// props is the short label and propsMode the longer mode title. The de and jp values are
	/// identical in the two tables, so in those languages the short and long forms render the same.
	/// </summary>
	public static Dictionary<string,string> props = new Dictionary<string,string>{
		{"en", "Props"},
		{"zh", "道具"},
		{"zh_tw", "道具"},
		{"pt", "Acessórios"},
		{"de", "Requisiten"},
		{"sv", "Rekvisita"},
        {"ru","Реквизиты"},
        {"ko","장비"},
        {"fr","Accessoires"},
		{"jp", "アイテム"}
	};

	/// <summary>
	/// As with the mode titles, the pt, ru and jp values here equal those in timeMode, so only en,
	/// the Chinese variants, de, sv, ko and fr show a distinct short form.
	/// </summary>
	public static Dictionary<string,string> time = new Dictionary<string,string>{
		{"en", "Time"},
		{"zh", "限时"},
		{"zh_tw", "限時"},
		{"pt", "Tempo"},
		{"de", "Zeit"},
		{"sv", "Tid"},
        {"ru", "Временный"},
        {"ko","시간"},
        {"fr","Temps"},
		{"jp", "制限時間"}
	};

	/// <summary>
	/// The pt, de, ru and jp values equal those in endlessMode. A change to one of these
	/// translations usually has to be repeated there to keep the two labels consistent.
	/// </summary>
	public static Dictionary<string,string> endless = new Dictionary<string,string>{
		{"en", "Endless"},
		{"zh", "无尽"},
		{"zh_tw", "無盡"},
		{"pt", "Infinito"},
		{"de", "Endloser"},
		{"sv", "Ändlös"},
        {"ru", "Бесконечный"},
        {"ko","무한"},
        {"fr","Infiniment"},
		{"jp", "無制限"}
	};
	/// <summary>
	/// Each prop has two tables in sequence: a name and a one-line description. The pairs are
	/// enlarger with getTwiceLargerInSize, speeder with speedUpTheMovement, ice with
	/// freezeSlowDownYourOpponents, shield with protectYouFromAttackForAWhile, magnet with
	/// attractPropsAround, and bomb with explodeIn5Seconds. Adding or renaming a prop means keeping
	/// both halves of its pair in step.
	/// </summary>
	public static Dictionary<string,string> enlarger = new Dictionary<string,string>{
		{"en", "Enlarger"},
		{"zh", "放大"},
		{"zh_tw", "放大"},
		{"pt", "Expandir"},
		{"de", "Vergrößerer"},
		{"sv", "Förstora"},
        {"ru","Увеличитель"},
        {"ko","확대"},
        {"fr","Agrandisseur"},
		{"jp", "拡大"}
	};
	public static Dictionary<string,string> getTwiceLargerInSize = new Dictionary<string,string>{
		{"en", "Get twice larger in size"},
		{"zh", "体型放大一倍"},
		{"zh_tw", "體型放大一倍"},
		{"pt", "Dobrar de tamanho"},
		{"de", "zweimal größer in der Größe"},
		{"sv", "Få två gånger större in storlek"},
        {"ru", "Увеличить в два раза"},
        {"ko","크기가 두 배 더 커짐."},
        {"fr","Obtenez deux fois plus de taille"},
		{"jp", "体型を倍にする"}
	};

	public static Dictionary<string,string> speeder = new Dictionary<string,string>{
		{"en", "Speeder"},
		{"zh", "加速"},
		{"zh_tw", "加速"},
		{"pt", "Acelerador"},
		{"de", "Speeder"},
		{"sv", "Hastighet"},
        {"ru","Ускорение скорости"},
        {"ko","가속"},
        {"fr","Accélérez"},
		{"jp", "加速"}
	};

	public static Dictionary<string,string> speedUpTheMovement = new Dictionary<string,string>{
		{"en", "Speed up the movement"},
		{"zh", "加速移动"},
		{"zh_tw", "加快移動速度"},
		{"pt", "Acelerar"},
		{"de", "Beschleunige die Bewegung"},
		{"sv", "Påskynda rörelsen"},
        {"ru", "Ускорить перемещение"},
        {"ko","가속 움직임"},
        {"fr","Accélérez le mouvement"},
		{"jp", "移動速度アップ"}
	};

	public static Dictionary<string,string> ice = new Dictionary<string,string>{
		{"en", "Ice"},
		{"zh", "冰冻"},
		{"zh_tw", "冰凍"},
		{"pt", "Congelador"},
		{"de", "Eis"},
		{"sv", "Is"},
        {"ru", "Заморозка"},
        {"ko","얼음"},
        {"fr","Glace"},
		{"jp", "凍結"}
	};

	/// <summary>
	/// The description is fixed text per language with no placeholder for strength or duration. Any
	/// change to what the prop does has to be reflected by editing all ten values by hand.
	/// </summary>
	public static Dictionary<string,string> freezeSlowDownYourOpponents = new Dictionary<string,string>{
		{"en", "Freeze & slow down your opponents"},
		{"zh", "冻住对手并使其减速"},
		{"zh_tw", "凍住對手并使其減速"},
		{"pt", "Congelar e desacelerar os oponentes"},
		{"de", "Gefroren und verlangsamen deine Gegner"},
		{"sv", "Frys & sakta ner dina motståndare"},
        {"ru", "Заморозить противника и снизить его скорость"},
        {"ko","상대를 얼리고 속도를 줄이다."},
        {"fr","Gelez & ralentissez vos adversaires"},
		{"jp", "相手を凍結させ速度減速"}
	};

	public static Dictionary<string,string> shield = new Dictionary<string,string>{
		{"en", "Shield"},
		{"zh", "护盾"},
		{"zh_tw", "護盾"},
		{"pt", "Defesa"},
		{"de", "Schild"},
		{"sv", "Skydd"},
        {"ru", "Щит"},
        {"ko","방패"},
        {"fr","Blouclier"},
		{"jp", "シールド"}
	};

	public static Dictionary<string,string> protectYouFromAttackForAWhile = new Dictionary<string,string>{
		{"en", "Protect you from attack for a while"},
		{"zh", "保护你短时间内免受对手攻击"},
		{"zh_tw", "保護短時間內不受攻擊"},
		{"pt", "Defender dos ataques por um instante"},
		{"de", "dich vor dem Angriff für eine Weile schützen"},
		{"sv", "Skydda dig från attack för ett tag"},
        {"ru", "Защитить тебя от атаки на некоторое время"},
        {"ko","짧은 시간 내에 상대방의 공격을 받지 않고 방어한다."},
        {"fr","Vous protégé des attaques a court terme"},
		{"jp", "短時間攻撃を受けない"}
	};

	public static Dictionary<string,string> magnet = new Dictionary<string,string>{
		{"en", "Magnet"},
		{"zh", "吸铁石"},
		{"zh_tw", "磁鐵"},
		{"pt", "Imã"},
		{"de", "Magnet"},
		{"sv", "Magnet"},
        {"ru","Магнит"},
        {"ko","자석"},
        {"fr","Aimant"},
		{"jp", "磁石"}
	};

	public static Dictionary<string,string> attractPropsAround = new Dictionary<string,string>{
		{"en", "Attract props around"},
		{"zh", "吸收周围道具"},
		{"zh_tw", "吸收周圍道具"},
		{"pt", "Atrair acessórios"},
		{"de", "Requisiten herum ziehen"},
		{"sv", "Locka rekvisita runt omkring"},
        {"ru", "Поглотить реквизиты вокруг"},
        {"ko","주변 도구를 획득한다."},
        {"fr","Attirez les accessoires autour"},
		{"jp", "周りのアイテムを回収"}
	};

	public static Dictionary<string,string> bomb = new Dictionary<string,string>{
		{"en", "Bomb"},
		{"zh", "炸弹"},
		{"zh_tw", "炸彈"},
		{"pt", "Bomba"},
		{"de", "Bombe"},
		{"sv", "Bomb"},
        {"ru","Бомба"},
        {"ko","폭탄"},
        {"fr","Bombe"},
		{"jp", "爆弾"}
	};

	/// <summary>
	/// The number of seconds is literal text in every value rather than a placeholder, so changing
	/// it means editing all ten. The jp value writes it as the full-width digit ５, which a search
	/// for the ASCII digit 5 will not find.
	/// </summary>
	public static Dictionary<string,string> explodeIn5Seconds = new Dictionary<string,string>{
		{"en", "Explode in 5 seconds"},
		{"zh", "在5S内爆炸"},
		{"zh_tw", "5S內爆炸"},
		{"pt", "Explodir por 5 segundos"},
		{"de", "in 5 Sekunden explodieren"},
		{"sv", "Explodera om 5 sekunder"},
        {"ru","Взорвется через 5 секунд"},
        {"ko","5초 내에 폭발한다."},
        {"fr","Explose en 5 secondes"},
		{"jp", "５S内爆発"}
	};

	/// <summary>
	/// Several en values, here and in select, remove, sent, on and off, are lowercase while most
	/// others are capitalised. Nothing here changes case, so each value is stored exactly as it
	/// will appear.
	/// </summary>
	public static Dictionary<string,string> upgrade = new Dictionary<string,string>{
		{"en", "upgrade"},
		{"zh", "升级"},
		{"zh_tw", "升級"},
		{"pt", "Melhorar"},
		{"de", "Eskalation"},
		{"sv", "Förbättra"},
        {"ru", "Обновить"},
        {"ko","업그레이드"},
        {"fr","Revaloriser"},
		{"jp", "アップグレード"}
	};

	public static Dictionary<string,string> leaderBoard = new Dictionary<string,string>{
		{"en", "Leaderboard"},
		{"zh", "排行榜"},
		{"zh_tw", "排行榜"},
		{"pt", "Ranking"},
		{"de", "Bestenliste"},
		{"sv", "Ledningsgrupp"},
        {"ru","Рейтинг популярности"},
        {"ko","리더보드"},
        {"fr","Classement"},
		{"jp", "ランキング"}
	};

	public static Dictionary<string,string> myRank = new Dictionary<string,string>{
		{"en", "My Rank"},
		{"zh", "我的排名"},
		{"zh_tw", "我的排名"},
		{"pt", "Meu Ranking"},
		{"de", "Mein Rang"},
		{"sv", "Min rang"},
        {"ru","Мой рейтинг"},
        {"ko","내 순위"},
        {"fr","Mon rang"},
		{"jp", "私のランキング"}
	};

	public static Dictionary<string,string> noRank = new Dictionary<string,string>{
		{"en", "No Rank"},
		{"zh", "没有排名"},
		{"zh_tw", "没有排名"},
		{"pt", "Sem Rank"},
		{"de", "Kein Rang"},
		{"sv", "Ingen rang"},
        {"ru", "Нет рейтинга"},
        {"ko","순위없음"},
        {"fr","Aucun rang"},
		{"jp", "ランキング無し"}
	};

	public static Dictionary<string,string> skin = new Dictionary<string,string>{
		{"en", "Skin"},
		{"zh", "皮肤"},
		{"zh_tw", "皮膚"},
		{"pt", "Pele"},
		{"de", "Skin"},
		{"sv", "Tema"},
        {"ru", "Скин"},
        {"ko","캐릭터(인종)"},
        {"fr","Peau"},
		{"jp", "スキン"}
	};

	public static Dictionary<string,string> gold = new Dictionary<string,string>{
		{"en", "Gold"},
		{"zh", "金币"},
		{"zh_tw", "金币"},
		{"pt", "Ouro"},
		{"de", "Gold"},
		{"sv", "Guld"},
        {"ru", "Золото"},
        {"ko","금화"},
        {"fr","Or"},
		{"jp", "コイン"}
	};

	public static Dictionary<string,string> use = new Dictionary<string,string>{
		{"en", "Using"},
		{"zh", "使用中"},
		{"zh_tw", "使用中"},
		{"pt", "Usando"},
		{"de", "Verwenden"},
		{"sv", "Användande"},
        {"ru", "Используется сейчас"},
        {"ko","사용 중"},
        {"fr","En cours d'utilisation"},
		{"jp", "使用中"}
	};

	public static Dictionary<string,string> choose = new Dictionary<string,string>{
		{"en", "Choose"},
		{"zh", "选择"},
		{"zh_tw", "選擇"},
		{"pt", "Escolher"},
		{"de", "auswählen"},
		{"sv", "Välja"},
        {"ru", "Выбрать"},
        {"ko","선택"},
        {"fr","Choisir"},
		{"jp", "選択"}
	};

	public static Dictionary<string,string> notEnoughGold = new Dictionary<string,string>{
		{"en", "Not enough gold"},
		{"zh", "金币不足"},
		{"zh_tw", "金幣不足"},
		{"pt", "Ouro insuficientes"},
		{"de", "Nicht genug Gold"},
		{"sv", "Inte tillräckligt med guld"},
        {"ru", "Не хватает золота"},
        {"ko","금화 부족"},
        {"fr","Pas  assez d'Or"},
		{"jp", "コイン不足"}
	};

	public static Dictionary<string,string> store = new Dictionary<string,string>{
		{"en", "Store"},
		{"zh", "商店"},
		{"zh_tw", "商店"},
		{"pt", "Loja"},
		{"de", "Geschäft"},
		{"sv", "Lagra"},
        {"ru", "Магазин"},
        {"ko","스토어"},
        {"fr","Boutique"},
		{"jp", "ショップ"}
	};
	public static Dictionary<string,string> achievement = new Dictionary<string,string>{
		{"en", "Achievement"},
		{"zh", "成就"},
		{"zh_tw", "成就"},
		{"pt", "Conquistas"},
		{"de", "Leistung"},
		{"sv", "Prestation"},
        {"ru", "Успехи"},
        {"ko","성과"},
        {"fr","Réalisation"},
		{"jp", "征服"}
	};

	public static Dictionary<string,string> getReward = new Dictionary<string,string>{
		{"en", "Get Reward"},
		{"zh", "获得奖励"},
		{"zh_tw", "獲得獎勵"},
		{"pt", "Recompensa"},
		{"de", "Belohnen"},
		{"sv", "belöning"},
        {"ru", "награда"},
        {"ko","보상"},
        {"fr","Récompense"},
		{"jp", "ご褒美を獲得"}
	};

	/// <summary>
	/// option and choose share their zh, zh_tw and jp values (选择, 選擇, 選択). A displayed string in
	/// those languages cannot tell the two labels apart.
	/// </summary>
	public static Dictionary<string,string> option = new Dictionary<string,string>{
		{"en", "Option"},
		{"zh", "选择"},
		{"zh_tw", "選擇"},
		{"pt", "Opções"},
		{"de", "Option"},
		{"sv", "Alternativ"},
        {"ru", "Выбор"},
        {"ko","옵션"},
        {"fr","Option"},
		{"jp", "選択"}
	};

	/// <summary>
	/// The ru, fr and jp values keep the English words "on" and "off", the same as en. Switching to
	/// one of those languages leaves this toggle's text unchanged.
	/// </summary>
	public static Dictionary<string,string> on = new Dictionary<string,string>{
		{"en", "on"},
		{"zh", "开"},
		{"zh_tw", "開"},
		{"pt", "lig"},
		{"de", "ein"},
		{"sv", "På"},
        {"ru", "on"},
        {"ko","열다"},
        {"fr","on"},
		{"jp", "on"}
	};

	public static Dictionary<string,string> off = new Dictionary<string,string>{
		{"en", "off"},
		{"zh", "关"},
		{"zh_tw", "關"},
		{"pt", "des"},
		{"de", "aus"},
		{"sv", "Av"},
        {"ru", "off"},
        {"ko","끄다"},
        {"fr","off"},
		{"jp", "off"}
	};

	public static Dictionary<string,string> joystickLeft = new Dictionary<string,string>{
		{"en", "Joystick left"},
		{"zh", "操纵杆在左边"},
		{"zh_tw", "控制桿在左邊"},
		{"pt", "Alavanca Esquerda"},
		{"de", "Joystick links"},
		{"sv", "Styrspak till vänster"},
        {"ru", "Джостик слева"},
        {"ko","조이스틱은 왼쪽에 있다."},
        {"fr","Manette de jeu gauche"},
		{"jp", "左側コントロールポール"}
	};

	public static Dictionary<string,string> joystickRight = new Dictionary<string,string>{
		{"en", "Joystick right"},
		{"zh", "操纵杆在右边"},
		{"zh_tw", "控制桿在右邊"},
		{"pt", "Alavanca Direita"},
		{"de", "Joystick rechts"},
		{"sv", "Styrspak till höger"},
        {"ru", "Джостик справа"},
        {"ko","조이스틱은 오른쪽에 있다."},
        {"fr","Manette de jeu droite"},
		{"jp", "右側コントロールポール"}
	};
	public static Dictionary<string,string> swipe = new Dictionary<string,string>{
		{"en", "Swipe"},
		{"zh", "滑动"},
		{"zh_tw", "滑動"},
		{"pt", "Deslizar"},
		{"de", "Wischen"},
		{"sv", "Dra"},
        {"ru", "Скользить"},
        {"ko","스와이프"},
        {"fr","Glasser"},
		{"jp", "スライド"}
	};


	public static Dictionary<string,string> howToPlay = new Dictionary<string,string>{
		{"en", "How to play?"},
		{"zh", "如何玩？"},
		{"zh_tw", "怎麼玩？"},
		{"pt", "Como jogar"},
		{"de", "Spielanleitung"},
		{"sv", "Hur man spelar"},
        {"ru", "Как играть"},
        {"ko","게임 규칙"},
        {"fr","Comment jouer"},
		{"jp", "どうやってプレイする"}
	};

	public static Dictionary<string,string> growYourTerritory = new Dictionary<string,string>{
		{"en", "Grow your territory"},
		{"zh", "拓展领地"},
		{"zh_tw", "圍繞區域，擴大版圖"},
		{"pt", "Expanda os seus terrítórios"},
		{"de", "dein Territorium wachsen"},
		{"sv", "Väx ditt territorium"},
        {"ru", "Расширить территорию"},
        {"ko","영토 확대"},
        {"fr","Developpez votre térritoire"},
		{"jp", "領土を開拓"}
	};

	public static Dictionary<string,string> touchAnOpponentTailToKillHim = new Dictionary<string,string>{
		{"en", "Touch an opponent's tail to kill him"},
		{"zh", "触碰对手的尾巴杀死他"},
		{"zh_tw", "觸碰尾巴，殺死對手！"},
		{"pt", "Toque no oponente para atacá-lo"},
		{"de", "den Schwanz eines Gegners berühren, um ihn zu töten"},
		{"sv", "Rör moståndares svans för att döda honom"},
        {"ru", "Прикоснуться к хвосту противника и убить его"},
        {"ko","상대의 꼬리를 만지고 그를 죽이다."},
        {"fr","Touchez la queue d'un adversaire pour le tuer"},
		{"jp", "相手の尻尾に触れ倒す"}
	};

	public static Dictionary<string,string> next = new Dictionary<string,string>{
		{"en", "Next"},
		{"zh", "下一步"},
		{"zh_tw", "下一步"},
		{"pt", "Próximo"},
		{"de", "Nächst"},
		{"sv", "Nästa"},
        {"ru", "Следующий"},
        {"ko","다음"},
        {"fr","Suivant"},
		{"jp", "次"}
	};

	public static Dictionary<string,string> inviteFriends = new Dictionary<string,string>{
		{"en", "invite\u00A0friends"},
		{"zh", "邀请好友"},
		{"zh_tw", "邀請好友"},
		{"pt", "Convidar amigos"},
		{"de", "Freunde einladen"},
		{"sv", "Bjud in vänner"},
        {"ru", "Пригласить друзей"},
        {"ko","친구를 초대한다."},
        {"fr","Invitez des amis"},
		{"jp", "友達を招待"}
	};

	public static Dictionary<string,string> challenge = new Dictionary<string,string>{
		{"en", "Challenge"},
		{"zh", "挑战"},
		{"zh_tw", "挑戰"},
		{"pt", "Desafiar"},
		{"de", "Herausfordern"},
		{"sv", "Utmana"},
        {"ru", "Бросить вызов"},
        {"ko","친구에게"},
        {"fr","Défier"},
		{"jp", "挑戦"}
	};

	/// <summary>
	/// The en value has a no-break space followed by an ordinary space, so a line can still wrap
	/// between the two words at the ordinary space.
	/// </summary>
	public static Dictionary<string,string> challengeFriends = new Dictionary<string,string>{
		{"en", "Challenge\u00A0 Friends"},
		{"zh", "挑战好友"},
		{"zh_tw", "挑戰朋友"},
		{"pt", "Desafiar amigos"},
		{"de", "Freunde herausfordern"},
		{"sv", "Utmana vänner"},
        {"ru", "Бросить вызов друзьям"},
        {"ko","친구에게 도전한다"},
        {"fr","Défiez vos amis"},
		{"jp", "友達に挑戦"}
	};

	public static Dictionary<string,string> challengeFriendsGainCoins = new Dictionary<string,string>{
		{"en", "Challenge xx friends & gain yy coins"},
		{"zh", "挑战\u00A0xx个好友，获取yy个钻石"},
		{"zh_tw", "挑戰xx朋友，獲得yy個鑽石"},
		{"pt", "Desafie XX amigos & ganhe yy diamantes"},
		{"de", "xx Freunde herausfordern & yy Münzen gewinnen"},
		{"sv", "Utmana xx vänner & Få yy mynt"},
        {"ru", "Бросить вызов xx друзьям, получить yy алмазов"},
        {"ko","친구 몇 명에게 도전하여 다이아몬드 몇 개를 얻을 수 있다."},
        {"fr","Défiez xx amis & gagnez yy pieces de monnaie"},
		{"jp", "XXに挑戦、yy個のダイヤを獲得"}
	};

	public static Dictionary<string,string> select = new Dictionary<string,string>{
		{"en", "select"},
		{"zh", "选中"},
		{"zh_tw", "選中"},
		{"pt", "Selecionar"},
		{"de", "ausgewählt"},
		{"sv", "Välj"},
        {"ru", "Выбрать"},
        {"ko","선정"},
        {"fr","Séléctionner"},
		{"jp", "選ばれる"}
	};

	public static Dictionary<string,string> remove = new Dictionary<string,string>{
		{"en", "remove"},
		{"zh", "移除"},
		{"zh_tw", "移除"},
		{"pt", "Remover"},
		{"de", "entfernen"},
		{"sv", "Ta bort"},
        {"ru", "Убрать"},
        {"ko","삭제"},
        {"fr","Suprimer"},
		{"jp", "削除"}
	};

	public static Dictionary<string,string> sent = new Dictionary<string,string>{
		{"en", "sent"},
		{"zh", "已发送"},
		{"zh_tw", "已發送"},
		{"pt", "Enviado"},
		{"de", "gesendet"},
		{"sv", "Skickad"},
        {"ru", "Отправлено"},
        {"ko","보낸다"},
        {"fr","Envoyer"},
		{"jp", "送信済"}
	};

	public static Dictionary<string,string> doYouLikeUs = new Dictionary<string,string>{
		{"en", "Do you like us?"},
		{"zh", "你喜欢这个游戏么？"},
		{"zh_tw", "你喜歡這個遊戲么？"},
		{"pt", "Curtiu ?"},
		{"de", "Magst du dieses Spiel?"},
		{"sv", "Gillar du det här spelet?"},
        {"ru", "Вам нравится эта игра?"},
        {"ko","이 게임이 마음에 드십니까?"},
        {"fr","Vous nous adorez?"},
		{"jp", "このゲームが好きですか？"}
	};

	/// <summary>
	/// The star count is part of the text rather than a placeholder. zh and zh_tw spell it as the
	/// character 五, while the other values use the digit 5, so changing it means editing each value
	/// separately.
	/// </summary>
	public static Dictionary<string,string> pleaseRate5Stars = new Dictionary<string,string>{
		{"en", "Please rate 5 stars"},
		{"zh", "请给我们五星好评哦！"},
		{"zh_tw", "請給我們五星好評哦！"},
		{"pt", "Avalie-nos 5 estrelas!"},
		{"de", "Bitte bewerten Sie 5 Sterne"},
		{"sv", "Vänligen ge oss 5 stjärnor"},
        {"ru", "Пожалуйста, оцените 5 звезд"},
        {"ko","제발 다섯 별 칭찬을주세요"},
        {"fr","SVP évaluer 5 étoiles"},
		{"jp", "5つ星をください！"}
	};

	/// <summary>
	/// The en value is written as the single word BestScore, while every other language uses
	/// separate words or its own compound. Matching on this text is therefore language-specific.
	/// </summary>
	public static Dictionary<string,string> bestScore = new Dictionary<string,string>{
		{"en", "BestScore"},
		{"zh", "最好成绩"},
		{"zh_tw", "最好成績"},
		{"pt", "melhor pontuação"},
		{"de", "Bestes ergebnis"},
		{"sv", "Bästa poäng"},
        {"ru", "Лучший результат"},
        {"ko","최고 점수"},
        {"fr","Meilleur score"},
		{"jp", "ハイスコア"}
	};

	public static Dictionary<string,string> restart = new Dictionary<string,string>{
		{"en", "Restart"},
		{"zh", "重新开始"},
		{"zh_tw", "重新開始"},
		{"pt", "Reiniciar"},
		{"de", "Wieder starten"},
		{"sv", "Omstart"},
        {"ru", "Начать снова"},
        {"ko","다시 시작"},
        {"fr","Recommencer"},
		{"jp", "再開する"}
	};

}
