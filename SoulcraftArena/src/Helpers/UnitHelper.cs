/*
 * Holds static game-balance and lookup rules for units: which player level unlocks each difficulty
 * column, how stats scale with level for players (a formula) and enemies (hand-filled tables), XP
 * needed per level, area damage, random enemy and name picks, and per-type UI scaling and titan
 * choices. The three tables are built lazily on first property access and cached in static fields,
 * and GetRequiredLevelOfDifficulty and GetValueForLevel read them only through the properties.
 * Levels index the enemy tables directly, so enemy levels must stay within 0 to MaxLevel.
 */
using System;
using System.Linq;
using Delta.Utilities.Datatypes;
using SoulcraftArena.Entities;
using SoulcraftArena.Entities.Units;
using SoulcraftArena.Engine;
using SoulcraftArena.Level;

namespace SoulcraftArena.Helpers
{
    public static class UnitHelper
    {
        public const float EnemyUpPercentage = 2f;
        public const float PlayerUpPercentage = 1f;
        public const float PlayerBuffUpPercentage = 0.5f;
        /// <summary>
        /// Both enemy scaler tables hold entries for indices 0 through this value, 101 in all.
        /// </summary>
        public const int MaxLevel = 100;
        public const string UndefinedCharacterUIName = "IngameblockCharfaceUnknown";
        public const string UndefinedCharacterUINameWide = "IngameblockCharfaceUnknownWide";

        /// <summary>
        /// Contians which levels unlock specific difficulties.
        /// It is defined by the of rows containing the chapter and the amount of
        /// columns = DifficultyTypes defined by the levels.xml file
        /// </summary>
        static int[][] levelToDifficultyTable;
        /// <summary>
        /// The level scaling so that alle enemies are roughly the same as players.
        /// Can be all just looked up in excel or work it out arithmetically
        /// by hand thx
        /// </summary>
        static float[] enemyScaler;
        /// <summary>
        /// The enemy damage scaler.
        /// As the health of the enemies is higher than players the enemies need to also have scaled damage, so not every enemy is super stupid.
        /// (because, the damage is decreased exponentially)
        /// </summary>
        static float[] enemyDamageScaler;

        /// <summary>
        /// Contians which levels unlock specific difficulties.
        /// It is defined by the of rows containing the chapter and the amount of
        /// columns = DifficultyTypes defined by the levels.xml file
        /// </summary>
        /// <value>The level to difficulty table.</value>
        public static int[][] LevelToDifficultyTable
        {
            get
            {
                // Built on first access and cached; every later call returns the same array
                // instance, so a write to it by any caller is seen by all.
                // GetRequiredLevelOfDifficulty reads row i as level i+1 and treats any value other
                // than -1 in a column as unlocked; the other numbers are not read by the code
                // here.
                if (levelToDifficultyTable == null)
                {
                    // Chapter 1
                    levelToDifficultyTable = new int[][]  {new int[] {	  	    1,   -1,   -1,   -1,   -1} 
													, new int[] {		    2,   -1,   -1,   -1,   -1} 
													, new int[] {		    3,   -1,   -1,   -1,   -1} 
													, new int[] {		    4,   -1,   -1,   -1,   -1} 
													, new int[] {		    4,    5,   -1,   -1,   -1} 
													, new int[] {		    4,    6,   -1,   -1,   -1} 
													, new int[] {		    4,    6,    8,   -1,   -1} 
													, new int[] {		    5,    7,    9,   -1,   -1} 
													, new int[] {		    6,    8,   10,   -1,   -1} 
													, new int[] {           7,    9,   11,   13,   -1}
													, new int[] {           7,   10,   12,   14,   -1} 
													, new int[] { 		    8,   10,   13,   15,   -1} 
													, new int[] {	        8,   11,   13,   15,   18} 
													, new int[] {           9,   12,   14,   16,   19} 
													, new int[] {          10,   13,   15,   17,   20} 
													, new int[] {          11,   14,   16,   18,   21} 
													, new int[] {          11,   15,   17,   19,   22} 
													, new int[] {          12,   16,   18,   20,   23} 
													, new int[] {          12,   16,   18,   21,   24} 
													, new int[] {          13,   17,   19,   22,   25} 
													, new int[] {          14,   18,   20,   23,   26} 
													, new int[] {          14,   18,   21,   24,   27}
													, new int[] {          15,   19,   22,   25,   28}
													, new int[] {          16,   19,   23,   26,   29} 
													, new int[] {          17,   20,   24,   27,   30} 
													, new int[] {          18,   21,   24,   28,   31} 
													, new int[] {          19,   22,   25,   29,   32} 
													, new int[] {          20,   23,   26,   30,   33} 
													, new int[] {          21,   23,   27,   31,   34} 
													, new int[] {          21,   24,   28,   32,   35}
													, new int[] {          22,   25,   29,   33,   36}
													, new int[] {          23,   26,   30,   34,   37}
													, new int[] {          24,   27,   31,   35,   38}
													, new int[] {          25,   28,   32,   36,   39}
													, new int[] {          25,   29,   33,   37,   40}
													, new int[] {          26,   30,   34,   38,   41}
													, new int[] {          27,   31,   35,   39,   42}
													, new int[] {          28,   32,   36,   40,   43}
													, new int[] {          29,   33,   37,   41,   44}
													, new int[] {          29,   33,   38,   42,   45}
													, new int[] {          30,   34,   39,   43,   46}
													, new int[] {          31,   35,   40,   44,   47}
													, new int[] {          32,   36,   41,   45,   48}
													, new int[] {          33,   37,   42,   46,   49}
													, new int[] {          33,   37,   43,   47,   50}
													, new int[] {          34,   38,   44,   48,   51}
													, new int[] {          35,   39,   45,   49,   52}
													, new int[] {          36,   40,   46,   50,   53}
													, new int[] {          37,   41,   47,   51,   54}
													, new int[] {          37,   41,   48,   52,   55}
													, new int[] {          38,   42,   49,   53,   56}
													, new int[] {          39,   43,   50,   54,   57}
													, new int[] {          40,   44,   51,   55,   58}
													, new int[] {          41,   45,   52,   56,   59}
													, new int[] {          41,   46,   53,   57,   60}
													, new int[] {          42,   47,   54,   58,   61}
													, new int[] {          43,   48,   55,   59,   62}
													, new int[] {          44,   49,   56,   60,   63}
													, new int[] {          45,   50,   57,   61,   64}
													, new int[] {          45,   51,   58,   62,   65}
													, new int[] {          46,   52,   59,   63,   66}
													, new int[] {          47,   53,   60,   64,   67}
													, new int[] {          48,   54,   61,   65,   68}
													, new int[] {          49,   55,   62,   66,   69}
													, new int[] {          50,   56,   63,   67,   70}
													, new int[] {          51,   57,   64,   68,   71}
													, new int[] {          52,   58,   65,   69,   72}
													, new int[] {          53,   59,   66,   70,   73}
													, new int[] {          54,   60,   67,   71,   74}
													, new int[] {          55,   61,   68,   72,   75}
													, new int[] {          56,   62,   69,   73,   76}
													, new int[] {          57,   63,   70,   74,   77}
													, new int[] {          58,   64,   71,   75,   78}
													, new int[] {          59,   65,   72,   76,   79}
													, new int[] {          60,   66,   73,   77,   80}
													, new int[] {          61,   67,   74,   78,   81}
													, new int[] {          62,   68,   75,   79,   82}
													, new int[] {          63,   69,   76,   80,   83}
													, new int[] {          64,   70,   77,   81,   84}
													, new int[] {          65,   71,   78,   82,   85}
													, new int[] {          66,   72,   79,   83,   86}
													, new int[] {          67,   73,   80,   84,   87}
													, new int[] {          68,   74,   81,   85,   88}
													, new int[] {          69,   75,   82,   86,   89}
													, new int[] {          70,   76,   83,   87,   90}
													, new int[] {          71,   77,   84,   88,   91}
													, new int[] {          72,   78,   85,   89,   92}
													, new int[] {          73,   79,   86,   90,   93}
													, new int[] {          74,   80,   87,   91,   94}
													, new int[] {          75,   81,   88,   92,   95}
													, new int[] {          76,   82,   89,   93,   96}
					};
                    /*                                      Piece0   Piece1   Piece2   Piece3   Piece4
												            |------|---/ /---|---/ /---|---/ /---|---/ /---| */
                }
                return levelToDifficultyTable;
            }
        }

        /// <summary>
        /// Returns the first level whose row has a non -1 entry in the difficulty's column. From
        /// the table: column 0 gives 1, column 1 gives 5, column 2 gives 7, column 3 gives 10,
        /// column 4 gives 13.
        /// </summary>
        public static int GetRequiredLevelOfDifficulty(DifficultyType difficultyType)
        {
            // Difficulties beyond the five columns of the first row need no level and return 0.
            if ((int)difficultyType >= LevelToDifficultyTable[0].Length)
            {
                return 0;
            }
            var pieceIndex = (int)difficultyType;
            for (var i = 0; i < LevelToDifficultyTable.Length; i++)
            {
                if (UnitHelper.LevelToDifficultyTable[i][pieceIndex] != -1)
                {
                    return i + 1;//level begins with 1
                }
            }
            // Only reached when a column is -1 in every row, which the current table never has.
            return 0;
        }

        /// <summary>
        /// Enemies read hand-tuned tables indexed by level, so their level must be 0 to MaxLevel or
        /// the array access throws; players use a formula instead. isDamage only matters for
        /// enemies.
        /// </summary>
        public static float GetValueForLevel(float baseValue, int level, bool isEnemy, bool isDamage)
        {
            if (isEnemy)
            {
                if (isDamage)
                {
                    // Damage uses the smaller damage table: at level 1 that is 0.30 of base,
                    // against 2.78 for other enemy stats.
                    return baseValue * EnemyDamageScaler[level];
                }
                return baseValue * EnemyScaler[level];
            }
            float growthBase = 2f;
            float linearFactor = 0.5f;
            float offset = 0.18f;
            // Computes base × (2^(level/5) + level × 0.25 + 0.18). Level 0 gives 1.18 × base,
            // level 5 gives 2 + 1.25 + 0.18 = 3.43, level 10 gives 4 + 2.5 + 0.18 = 6.68. Math.Pow
            // works in double and the result is cast to float.
            return (float)((Math.Pow(growthBase, level * 0.2f) + level * 0.5f * linearFactor + offset) * baseValue);
        }

        /// <summary>
        /// The level scaling so that alle enemies are roughly the same as players.
        /// Can be all just looked up in excel or work it out arithmetically
        /// by hand thx
        /// </summary>
        /// <value>The enemy scaler.</value>
        public static float[] EnemyScaler
        {
            get
            {
                // Built once and cached like the difficulty table. Entry 0 is 0, so any enemy stat
                // at level 0 scales to zero.
                if (enemyScaler == null)
                {
                    // Index equals level. At the top, growth is close to a factor of 1.24 per
                    // level, for example 5338156500 / 4291426000. Entries without an f suffix are
                    // int or long literals that convert implicitly to float, which cannot hold all
                    // of their digits exactly.
                    enemyScaler = new float[] {	
	0		//0  Cringery Hack
,	2.78f		//1
,	4.05f		//2
,	5.43f		//3
,	6.95f		//4
,	7.78f		//5
,	8.43f		//6
,	8.89f		//7
,	11.01f		//8
,	13.56f		//9
,	16.63f		//10
,	20.36f		//11
,	24.92f		//12
,	30.51f		//13
,	37.4f		//14
,	45.92f		//15
,	56.5f		//16
,	69.67f		//17
,	86.11f		//18
,	106.66f		//19
,	132.39f		//20
,	164.66f		//21
,	205.16f		//22
,	256.04f		//23
,	319.99f		//24
,	395.18f		//25
,	488.75f		//26
,	605.25f		//27
,	750.32f		//28
,	931.05f		//29
,	1156.23f		//30
,	1436.83f		//31
,	1786.56f		//32
,	2222.47f		//33
,	2765.83f		//34
,	3443.16f		//35
,	4287.48f		//36
,	5339.99f		//37
,	6652.02f		//38
,	8287.51f		//39
,	10326.19f		//40
,	12867.36f		//41
,	16034.78f		//42
,	19982.64f		//43
,	24903.04f		//44
,	31035.32f		//45
,	38677.64f		//46
,	48201.41f		//47
,	60069.3f		//48
,	74857.6f		//49
,	93284.12f		//50
,	116242.91f		//51
,	144847.42f		//52
,	180484.38f		//53
,	224880.67f		//54
,	280186.84f		//55
,	349080.78f		//56
,	434897		//57
,	541787.4f		//58
,	674921.4f		//59
,	840735.2f		//60
,	1047241.9f		//61
,	1304417.1f		//62
,	1624679.9f		//63
,	2023489.5f		//64
,	2520090.2f		//65
,	3138436.2f		//66
,	3908344.2f		//67
,	4866925.5f		//68
,	6060370		//69
,	7546165.5f		//70
,	9395858		//71
,	11698485		//72
,	14564852		//73
,	18132848		//74
,	22574056		//75
,	28101986		//76
,	34982304		//77
,	43545576		//78
,	54203084		//79
,	67466560		//80
,	83972640		//81
,	104513410		//82
,	130074220		//83
,	161880960		//84
,	201458540		//85
,	250703950		//86
,	311976900		//87
,	388212580		//88
,	483061920		//89
,	601066100		//90
,	747873400		//91
,	930508700		//92
,	1157709000		//93
,	1440340700		//94
,	1791917700		//95
,	2229245700		//96
,	2773224700		//97
,	3449845000		//98
,	4291426000		//99
,	5338156500		//100
};
                }
                return enemyScaler;
            }
        }

        /// <summary>
        /// The enemy damage scaler.
        /// As the health of the enemies is higher than players the enemies need to also have scaled damage, so not every enemy is super stupid.
        /// (because, the damage is decreased exponentially)
        /// </summary>
        /// <value>The enemy damage scaler.</value>
        public static float[] EnemyDamageScaler
        {
            get
            {
                if (enemyDamageScaler == null)
                {
                    // Same layout and caching as EnemyScaler, with index equal to level and entry
                    // 0 giving zero damage; from level 1 up each value is below the matching
                    // EnemyScaler entry.
                    enemyDamageScaler = new float[] {	
	0		//0  Cringery Hack
,	0.30f		//1
,	0.50f		//2
,	1.00f		//3
,	1.50f		//4
,	2.00f		//5
,	2.80f		//6
,	3.98f		//7
,	4.77f		//8
,	5.67f		//9
,	6.71f		//10
,	7.91f		//11
,	9.31f		//12
,	10.95f		//13
,	12.87f		//14
,	15.15f		//15
,	17.86f		//16
,	21.10f		//17
,	24.99f		//18
,	29.68f		//19
,	35.36f		//20
,	42.27f		//21
,	50.70f		//22
,	61.02f		//23
,	73.67f		//24
,	88.07f		//25
,	105.63f		//26
,	127.11f		//27
,	153.42f		//28
,	185.70f		//29
,	225.35f		//30
,	274.13f		//31
,	334.19f		//32
,	408.22f		//33
,	499.55f		//34
,	612.31f		//35
,	751.64f		//36
,	923.90f		//37
,	1137.01f		//38
,	1400.79f		//39
,	1727.45f		//40
,	2132.16f		//41
,	2633.76f		//42
,	3255.68f		//43
,	4027.04f		//44
,	4984.04f		//45
,	6171.69f		//46
,	7645.94f		//47
,	9476.40f		//48
,	11749.60f		//49
,	14573.17f		//50
,	18081		//51
,	22439.58f		//52
,	27856.07f		//53
,	34588.10f		//54
,	42956.22f		//55
,	53359.17f		//56
,	66293.04f		//57
,	82374.99f		//58
,	102372.88f		//59
,	127242.03f		//60
,	158170.98f		//61
,	196638.56f		//62
,	244484.66f		//63
,	303998.44f		//64
,	378028.06f		//65
,	470117.22f		//66
,	584674.94f		//67
,	727186.7f		//68
,	904477.5f		//69
,	1125038.9f		//70
,	1399435.2f		//71
,	1740810.5f		//72
,	2165517.0f		//73
,	2693898.8f		//74
,	3351265.5f		//75
,	4169104.8f		//76
,	5186587.5f		//77
,	6452444.0f		//78
,	8027294.5f		//79
,	9986550.0f		//80
,	12424018.0f		//81
,	15456389.0f		//82
,	19228816.0f		//83
,	23921848.0f		//84
,	29760070.0f		//85
,	37022820.0f		//86
,	46057548.0f		//87
,	57296396.0f		//88
,	71276850		//89
,	88667380		//90
,	110299380		//91
,	137206820		//92
,	170675600		//93
,	212304850		//94
,	264083280		//95
,	328483940		//96
,	408582100		//97
,	508202020		//98
,	632098940		//99
,	786185800		//100
};
                }
                return enemyDamageScaler;
            }
        }

        /// <summary>
        /// Hits every BaseUnit the level reports inside the radius around position with the same
        /// Damage object, naming dealer as the source. No team check is made here, so allies and
        /// the dealer itself are hit if the level includes them. dealer.ParentLevel is
        /// dereferenced, so it must not be null.
        /// </summary>
        public static void AreaDamage(BaseUnit dealer, Vector position, float radius, Damage damage)
        {
            dealer.ParentLevel.ForEachEntity2D(delegate(BaseEntity entity) {
                // Damaging only BaseUnits
                var unit = entity as BaseUnit;
                // Entities in range that are not units are skipped.
                if (unit != null)
                {
                    unit.TakeDamage(dealer, damage, true);
                }
                // The callback returns true for every entity, unit or not.
                return true;
            }, position, radius);
        }

        /// <summary>
        /// Marked Obsolete, so any use gets a compiler warning. Each level the source is above the
        /// target adds 15% and each level below removes 15%, floored at 0: source 3 against target
        /// 5 gives 0.7, source 5 against target 3 gives 1.3, and a gap of 7 or more below gives 0.
        /// </summary>
        [Obsolete("This method should not be used anymore since using Exponential values")]
        public static float GetLevelDifferenceMultiplier(int targetLevel, int sourceLevel)
        {
            var levelDifference = 1f + (sourceLevel - targetLevel) * 0.15f;
            return Delta.Utilities.Helpers.MathHelper.Max(0, levelDifference);
        }

        /// <summary>
        /// Each block of five chapter levels adds 3 base levels, plus 1 when relativeChapterLevel
        /// exceeds 2 and another when it exceeds 4. Example: chapterLevel 12 with
        /// relativeChapterLevel 5 gives (11 / 5) × 3 + 2 = 8; chapterLevel 1 to 5 with
        /// relativeChapterLevel 1 gives 0.
        /// </summary>
        public static int GetUnitBaseLevel(int chapterLevel, int relativeChapterLevel)
        {
            var bonusLevel = 0;
            if (relativeChapterLevel > 2) {
                bonusLevel++;
            }
            if (relativeChapterLevel > 4) {
                bonusLevel++;
            }
            // Integer division truncates toward zero, so chapterLevel 0 gives (-1) / 5 = 0 as
            // well.
            return ((chapterLevel - 1) / 5) * 3 + bonusLevel;
        }

        /* Enemy Targeting */
        public static BaseUnit GetRandomEnemy(BaseUnit unit)
        {
            // Returns null when the unit has no level, when there are no enemies, or when the
            // random pick is stealthed.
            if (unit.ParentLevel != null)
            {
                var allEnemies = unit.ParentLevel.TeamManager.GetEnemies(unit.Team);
                // Aggro-immune units take the first enemy the team manager lists, with no stealth
                // check; an empty list falls through to null.
                if (unit.ImmuneToAggro)
                {
                    foreach (var enemy in allEnemies)
                    {
                        return enemy;
                    }
                }
                else
                {
                    // The guard keeps the random index from being drawn over an empty list.
                    if (allEnemies.Count > 0)
                    {
                        var randomEnemy = allEnemies[Delta.Utilities.Helpers.RandomHelper.RandomInt(allEnemies.Count)];
                        // A stealthed pick yields null without a retry, so the caller can get null
                        // even when visible enemies exist.
                        if (randomEnemy.StatProperties.HasBuff(BuffType.Stealth))
                        {
                            return null;
                        }
                        return randomEnemy;
                    }
                }
            }
            return null;
        }

        public static string GetRandomPlayerName()
        {
            int randomIndex = 0;
            // The array is rebuilt on every call; the random upper bound of 10 matches its ten
            // names.
            string[] nameStrings = new string[] {"Suriel", "Zarall", "Cassiel", "Azriel", "Elyon", "Bethor", "Eiael", "Nakir", "Ezekiel", "Zohar" };
            randomIndex = Delta.Utilities.Helpers.RandomHelper.RandomInt(0, 10);
            return nameStrings[randomIndex];
        }

		#region Heroes

		/// <summary>
		/// Gets the hero scale matrix.
		/// Normalizes all hero characters (because some have big models and thus need to be downscaled)
		/// </summary>
		/// <returns>The hero scale matrix.</returns>
		/// <param name="heroType">Hero type.</param>
        public static Matrix GetHeroUIScaleMatrix(string heroType)
        {
            // Plain case-sensitive string comparisons; any type not listed, PlantHealer included,
            // gets the identity matrix and keeps its model size.
            if (heroType == "HammerGirl")
                return Matrix.CreateScale (1.1f);
            if (heroType == "AnimeKid")
                return Matrix.CreateScale (1.1f);
            if (heroType == "ShadowAssassin")
                return Matrix.CreateScale (1.4f);
            if (heroType == "ShieldMaster")
                return Matrix.CreateScale (0.9f);
            if (heroType == "PlagueMage")
                return Matrix.CreateScale (0.9f);
            if (heroType == "ReloadCarry")
                return Matrix.CreateScale (1.3f);
            if (heroType == "GatlingGnoll")
                return Matrix.CreateScale (1.2f);
            if (heroType == "IllusionMage")
                return Matrix.CreateScale (1.2f);
            if (heroType == "AxeDwarf")
                return Matrix.CreateScale (1.2f);
            if (heroType == "DemonBrawler")
                return Matrix.CreateScale (0.9f);
            if (heroType == "ReptileMonk")
                return Matrix.CreateScale (0.9f);
            if (heroType == "Sukkubus")
                return Matrix.CreateScale (0.8f);
            if (heroType == "Lion")
                return Matrix.CreateScale (1.07f);
            return Matrix.Identity;
        }
			
		#endregion

		#region Titans

		/// <summary>
		/// Gets the titan mount the specefied hero by its type name
		/// </summary>
		/// <returns>The default titan for hero.</returns>
		/// <param name="heroType">Hero type.</param>
		public static string GetDefaultTitanForHero(string heroType)
		{
			// Maps a hero type name to a titan type name, and each name it returns is one that
			// GetTitanUIScaleMatrix checks.
			if(heroType == "HammerGirl")
				return "FireDragon";
			if(heroType == "AnimeKid")
				return "IceDragonActivateSkill";
			if(heroType == "Sukkubus")
				return "IceDragonActivateSkill";
			if(heroType == "ShadowAssassin")
				return "WatcherActivateSkill";
			if(heroType == "ShieldMaster")
				return "WatcherActivateSkill";
			if(heroType == "PlagueMage")
				return "RockGolem";
			if(heroType == "ReloadCarry")
				return "FireDragon";
			if(heroType == "PlantHealer")
				return "WatcherActivateSkill";
			if(heroType == "GatlingGnoll")
				return "RockGolem";
			if(heroType == "IllusionMage")
				return "IceDragonActivateSkill";
			if(heroType == "AxeDwarf")
				return "IceDragonActivateSkill";
			if(heroType == "DemonBrawler")
				return "FireDragon";
			// Unlisted heroes, Lion among them, fall back to FireDragon, which several listed
			// heroes also get.
			return "FireDragon";
		}

		/// <summary>
		/// Gets the titan scale matrix for normalizing in the ui.
		/// </summary>
		/// <returns>The titan scale matrix.</returns>
		/// <param name="titanType">Titan type.</param>
		public static Matrix GetTitanUIScaleMatrix(string titanType)
		{
			// Factors are multiplied in the order written; matrix products do not commute, so
			// reordering rotation, scale and the EarthWorm translation changes the result.
			if(titanType == "FireDragon")
				return Matrix.CreateRotationZ(-20) * Matrix.CreateScale (0.9f);
			if(titanType == "IceDragonActivateSkill")
				return Matrix.CreateRotationZ(-20) * Matrix.CreateScale (0.9f);
			if(titanType == "RockGolem")
				return Matrix.CreateScale(1.1f);
			if(titanType == "EarthWormActivateSkill")
				return Matrix.CreateRotationZ(-10) * Matrix.CreateScale(1.4f) * Matrix.CreateTranslation(new Vector(0, 0, -0.4f));
            if (titanType == "SpiritWolfActivateSkill")
                return Matrix.CreateScale(2);
            if (titanType == "WatcherActivateSkill")
                return Matrix.CreateScale(2.75f);
            // Unlisted titan types are shown unscaled and unrotated.
            return Matrix.Identity;
		}
		#endregion

        /// <summary>
        /// Levels below 1 need 0 XP; levels 1 and 2 both need 80, and after that each level adds
        /// 80, so level 3 needs 160 and level 10 needs 720. UIHelper.SetupLevelCircle divides
        /// player XP by this only for levels above 0, so it never divides by the zero return.
        /// </summary>
        public static int GetXpToNextLevel(int currentLevel)
        {
            if (currentLevel < 1)
            {
                return 0;
            }

            if (currentLevel == 1)
            {
                return 80;
            }

            return (currentLevel - 1) * 80;
        }
    }
}
