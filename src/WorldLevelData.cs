/*
 * Builds and serves one static catalogue of race levels: fifteen single-player levels with ids 1
 * to 15, six multiplayer levels with ids 1001 to 1006 and twelve world cup levels with ids 5001 to
 * 5012. CreateLevels fills the shared list in that order and then raises haveCreatedLevels. After
 * that, GetLevel, NumberOfMultiplayerLevels and the Levels property all read the same list. The
 * three id ranges do not overlap, and GetLevel depends on that because it demands exactly one
 * match per id. Every member is static, so every caller shares the one catalogue.
 */
using System.Collections.Generic;
using System.Linq;
using CodeStage.AntiCheat.ObscuredTypes;

/// <summary>
/// Has no instance state; an instance of this class would expose nothing beyond the static members.
/// </summary>
public class WorldLevelData
{
    /// <summary>
    /// The single store behind every member. The Create methods append to it and the Levels setter
    /// replaces it wholesale. It starts empty, so GetLevel throws for any id until CreateLevels or
    /// the setter has filled it.
    /// </summary>
    static List<Level> levels = new List<Level>();

    /// <summary>
    /// Set to true at the end of CreateLevels and not written anywhere else in this class, so
    /// reassigning Levels leaves it unchanged. It is an ObscuredBool from the CodeStage library,
    /// and plain bool values reach it through that type's implicit conversion, as in the
    /// assignments here.
    /// </summary>
    public static ObscuredBool haveCreatedLevels = false;

    /// <summary>
    /// Fills the catalogue but does not read haveCreatedLevels. A second call appends a second copy
    /// of every level, and GetLevel then throws for every id because Single finds two matches.
    /// </summary>
    public static void CreateLevels()
    {
        // This call order fixes list order: single-player entries first, then multiplayer, then
        // world cup, which is the order seen through Levels.
        CreateSinglePlayerLevels();
        CreateMultiPlayerLevels();
        CreateWorldCupLevels();

        // Raised only after all three builders return, so if one of them throws, the flag stays
        // false while the list is partly filled.
        haveCreatedLevels = true;
    }

    /// <summary>
    /// Fifteen levels in three RequirmentGroup bands of five: ids 1 to 5 are group 1, ids 6 to 10
    /// group 2 and ids 11 to 15 group 3. Only ids 3, 5, 7, 12 and 15 set TimeRequired; the others
    /// keep whatever default SinglePlayerLevel gives it.
    /// </summary>
    static void CreateSinglePlayerLevels()
    {
        levels.Add(new SinglePlayerLevel()
        {
            Id = 1,
            RequirmentGroup = 1,
            LevelType = LevelType.SinglePlayer,
            Laps = 1,
        });

        levels.Add(new SinglePlayerLevel()
        {
            Id = 2,
            RequirmentGroup = 1,
            LevelType = LevelType.SinglePlayer,
            Laps = 1,
        });

        // The first single-player level that pairs more than one lap with a TimeRequired: 3 laps
        // against 40.
        levels.Add(new SinglePlayerLevel()
        {
            Id = 3,
            RequirmentGroup = 1,
            LevelType = LevelType.SinglePlayer,
            Laps = 3,
            TimeRequired = 40f,
        });

        levels.Add(new SinglePlayerLevel()
        {
            Id = 4,
            RequirmentGroup = 1,
            LevelType = LevelType.SinglePlayer,
            Laps = 1,
        });

        levels.Add(new SinglePlayerLevel
        {
            Id = 5,
            RequirmentGroup = 1,
            LevelType = LevelType.SinglePlayer,
            TimeRequired = 17f,
            Laps = 1,
        });

        levels.Add(new SinglePlayerLevel()
        {
            Id = 6,
            RequirmentGroup = 2,
            LevelType = LevelType.SinglePlayer,
            Laps = 1,
        });

        // Ten laps with the same TimeRequired of 40 as level 3, which has three.
        levels.Add(new SinglePlayerLevel()
        {
            Id = 7,
            RequirmentGroup = 2,
            LevelType = LevelType.SinglePlayer,
            Laps = 10,
            TimeRequired = 40f,
        });

        levels.Add(new SinglePlayerLevel()
        {
            Id = 8,
            RequirmentGroup = 2,
            LevelType = LevelType.SinglePlayer,
            Laps = 1,
        });

        levels.Add(new SinglePlayerLevel()
        {
            Id = 9,
            RequirmentGroup = 2,
            LevelType = LevelType.SinglePlayer,
            Laps = 1,
        });

        // The initializer lists Laps before LevelType here. An object initializer assigns in
        // written order, which matters only if one setter reads another property.
        levels.Add(new SinglePlayerLevel()
        {
            Id = 10,
            RequirmentGroup = 2,
            Laps = 2,
            LevelType = LevelType.SinglePlayer,
        });

        levels.Add(new SinglePlayerLevel()
        {
            Id = 11,
            RequirmentGroup = 3,
            LevelType = LevelType.SinglePlayer,
            Laps = 3,
        });

        levels.Add(new SinglePlayerLevel()
        {
            Id = 12,
            RequirmentGroup = 3,
            LevelType = LevelType.SinglePlayer,
            Laps = 5,
            TimeRequired = 35f,
        });

        levels.Add(new SinglePlayerLevel()
        {
            Id = 13,
            RequirmentGroup = 3,
            LevelType = LevelType.SinglePlayer,
            Laps = 1,
        });

        levels.Add(new SinglePlayerLevel()
        {
            Id = 14,
            RequirmentGroup = 3,
            LevelType = LevelType.SinglePlayer,
            Laps = 2,
        });

        // The last single-player level has both the highest lap count, 50, and the largest
        // TimeRequired, 150.
        levels.Add(new SinglePlayerLevel()
        {
            Id = 15,
            RequirmentGroup = 3,
            LevelType = LevelType.SinglePlayer,
            Laps = 50,
            TimeRequired = 150f,
        });
    }

    /// <summary>
    /// Six levels, two in each RequirmentGroup from 1 to 3, with ids from 1001 so they cannot
    /// collide with single-player ids. Every entry sets both TimeRequired and TimeScoreToBeat, and
    /// in each one TimeScoreToBeat is the smaller value, for example 15 against 40 for level 1001.
    /// </summary>
    static void CreateMultiPlayerLevels()
    {
        levels.Add(new MultiPlayerLevel()
        {
            TimeRequired = 40f,
            TimeScoreToBeat = 15f,
            Id = 1001,
            RequirmentGroup = 1,
            Laps = 1,
            LevelType = LevelType.MultiPlayer
        });

        // Levels 1002 and 1006 are the multiplayer entries with five laps. This one carries the
        // largest pair of times, 59 and 40.
        levels.Add(new MultiPlayerLevel()
        {
            TimeRequired = 59f,
            TimeScoreToBeat = 40f,
            Id = 1002,
            Laps = 5,
            RequirmentGroup = 1,
            LevelType = LevelType.MultiPlayer
        });

        // Levels 1003 and 1005 share the same pair, 30 and 20, and differ only in id and
        // RequirmentGroup.
        levels.Add(new MultiPlayerLevel()
        {
            TimeRequired = 30f,
            TimeScoreToBeat = 20f,
            Id = 1003,
            Laps = 1,
            RequirmentGroup = 2,
            LevelType = LevelType.MultiPlayer
        });
        levels.Add(new MultiPlayerLevel()
        {
            TimeRequired = 40f,
            TimeScoreToBeat = 15f,
            Id = 1004,
            RequirmentGroup = 2,
            Laps = 1,
            LevelType = LevelType.MultiPlayer
        });
        levels.Add(new MultiPlayerLevel()
        {
            TimeRequired = 30f,
            TimeScoreToBeat = 20f,
            Id = 1005,
            RequirmentGroup = 3,
            Laps = 1,
            LevelType = LevelType.MultiPlayer
        });
        levels.Add(new MultiPlayerLevel()
        {
            TimeRequired = 35f,
            TimeScoreToBeat = 15f,
            Id = 1006,
            RequirmentGroup = 3,
            Laps = 5,
            LevelType = LevelType.MultiPlayer
        });
    }

    /// <summary>
    /// Twelve levels, ids 5001 to 5012. Each is built through the constructor and then configured
    /// step by step: TimeTickUp is set to true, a lap count and a TimeRequired are set, a run of
    /// pole thresholds is registered with AddRequrment, then a run of time thresholds. Only then is
    /// the level appended to the list. Within each level the pole values rise and the time values
    /// fall, and the calls are made in that order.
    /// </summary>
    static void CreateWorldCupLevels()
    {
        // Id and LevelType go in through the constructor here, unlike the object-initializer style
        // used for the other two kinds.
        WorldCupLevel level5001 = new WorldCupLevel(5001, LevelType.WorldCup);
        level5001.TimeTickUp = true;
        // TimeRequired is 1 for this level, while levels 5002 to 5012 each use 120.
        level5001.TimeRequired = 1;
        level5001.Laps = 6;

        // Eight pole thresholds, rising from 2 to 35.
        level5001.AddRequrment(2, WorldCupReqiurmentType.pole);
        level5001.AddRequrment(6, WorldCupReqiurmentType.pole);
        level5001.AddRequrment(10, WorldCupReqiurmentType.pole);
        level5001.AddRequrment(15, WorldCupReqiurmentType.pole);
        level5001.AddRequrment(20, WorldCupReqiurmentType.pole);
        level5001.AddRequrment(25, WorldCupReqiurmentType.pole);
        level5001.AddRequrment(30, WorldCupReqiurmentType.pole);
        level5001.AddRequrment(35, WorldCupReqiurmentType.pole);

        // Twelve time thresholds falling from 115 to 50. The steps narrow from 10 to 5 and then to
        // 3 and 2 (55, 52, 50).
        level5001.AddRequrment(115, WorldCupReqiurmentType.time);
        level5001.AddRequrment(105, WorldCupReqiurmentType.time);
        level5001.AddRequrment(95, WorldCupReqiurmentType.time);
        level5001.AddRequrment(85, WorldCupReqiurmentType.time);
        level5001.AddRequrment(80, WorldCupReqiurmentType.time);
        level5001.AddRequrment(75, WorldCupReqiurmentType.time);
        level5001.AddRequrment(70, WorldCupReqiurmentType.time);
        level5001.AddRequrment(65, WorldCupReqiurmentType.time);
        level5001.AddRequrment(60, WorldCupReqiurmentType.time);
        level5001.AddRequrment(55, WorldCupReqiurmentType.time);
        level5001.AddRequrment(52, WorldCupReqiurmentType.time);
        level5001.AddRequrment(50, WorldCupReqiurmentType.time);

        levels.Add(level5001);

        WorldCupLevel level5002 =new WorldCupLevel(5002, LevelType.WorldCup);
        level5002.TimeTickUp = true;
        level5002.Laps = 15;
        level5002.TimeRequired = 120;
        // Nine pole thresholds, rising from 2 to 52.
        level5002.AddRequrment(2, WorldCupReqiurmentType.pole);
        level5002.AddRequrment(5, WorldCupReqiurmentType.pole);
        level5002.AddRequrment(12, WorldCupReqiurmentType.pole);
        level5002.AddRequrment(22, WorldCupReqiurmentType.pole);
        level5002.AddRequrment(28, WorldCupReqiurmentType.pole);
        level5002.AddRequrment(34, WorldCupReqiurmentType.pole);
        level5002.AddRequrment(40, WorldCupReqiurmentType.pole);
        level5002.AddRequrment(46, WorldCupReqiurmentType.pole);
        level5002.AddRequrment(52, WorldCupReqiurmentType.pole);

        // Eleven time thresholds stepping down by 3, from 60 to 30.
        level5002.AddRequrment(60, WorldCupReqiurmentType.time);
        level5002.AddRequrment(57, WorldCupReqiurmentType.time);
        level5002.AddRequrment(54, WorldCupReqiurmentType.time);
        level5002.AddRequrment(51, WorldCupReqiurmentType.time);
        level5002.AddRequrment(48, WorldCupReqiurmentType.time);
        level5002.AddRequrment(45, WorldCupReqiurmentType.time);
        level5002.AddRequrment(42, WorldCupReqiurmentType.time);
        level5002.AddRequrment(39, WorldCupReqiurmentType.time);
        level5002.AddRequrment(36, WorldCupReqiurmentType.time);
        level5002.AddRequrment(33, WorldCupReqiurmentType.time);
        level5002.AddRequrment(30, WorldCupReqiurmentType.time);

        levels.Add(level5002);

        WorldCupLevel level5003 = new WorldCupLevel(5003, LevelType.WorldCup);
        level5003.TimeTickUp = true;
        level5003.Laps = 10;
        level5003.TimeRequired = 120;
        // Nine pole thresholds: 2, 6 and 12, then steps of 6 from 24 up to 54.
        level5003.AddRequrment(2, WorldCupReqiurmentType.pole);
        level5003.AddRequrment(6, WorldCupReqiurmentType.pole);
        level5003.AddRequrment(12, WorldCupReqiurmentType.pole);
        level5003.AddRequrment(24, WorldCupReqiurmentType.pole);
        level5003.AddRequrment(30, WorldCupReqiurmentType.pole);
        level5003.AddRequrment(36, WorldCupReqiurmentType.pole);
        level5003.AddRequrment(42, WorldCupReqiurmentType.pole);
        level5003.AddRequrment(48, WorldCupReqiurmentType.pole);
        level5003.AddRequrment(54, WorldCupReqiurmentType.pole);

        // Eleven time thresholds stepping down by 3, from 85 to 55.
        level5003.AddRequrment(85, WorldCupReqiurmentType.time);
        level5003.AddRequrment(82, WorldCupReqiurmentType.time);
        level5003.AddRequrment(79, WorldCupReqiurmentType.time);
        level5003.AddRequrment(76, WorldCupReqiurmentType.time);
        level5003.AddRequrment(73, WorldCupReqiurmentType.time);
        level5003.AddRequrment(70, WorldCupReqiurmentType.time);
        level5003.AddRequrment(67, WorldCupReqiurmentType.time);
        level5003.AddRequrment(64, WorldCupReqiurmentType.time);
        level5003.AddRequrment(61, WorldCupReqiurmentType.time);
        level5003.AddRequrment(58, WorldCupReqiurmentType.time);
        level5003.AddRequrment(55, WorldCupReqiurmentType.time);

        levels.Add(level5003);

        WorldCupLevel level5004 = new WorldCupLevel(5004, LevelType.WorldCup);
        level5004.TimeTickUp = true;
        level5004.Laps = 10;
        level5004.TimeRequired = 120;
        // Nine pole thresholds spread widest of any level, from 2 up to 90.
        level5004.AddRequrment(2, WorldCupReqiurmentType.pole);
        level5004.AddRequrment(10, WorldCupReqiurmentType.pole);
        level5004.AddRequrment(15, WorldCupReqiurmentType.pole);
        level5004.AddRequrment(30, WorldCupReqiurmentType.pole);
        level5004.AddRequrment(50, WorldCupReqiurmentType.pole);
        level5004.AddRequrment(60, WorldCupReqiurmentType.pole);
        level5004.AddRequrment(70, WorldCupReqiurmentType.pole);
        level5004.AddRequrment(80, WorldCupReqiurmentType.pole);
        level5004.AddRequrment(90, WorldCupReqiurmentType.pole);

        // Time thresholds fall by 4 from 78 to 46, then by 3 to 43 and 40, giving eleven values.
        level5004.AddRequrment(78, WorldCupReqiurmentType.time);
        level5004.AddRequrment(74, WorldCupReqiurmentType.time);
        level5004.AddRequrment(70, WorldCupReqiurmentType.time);
        level5004.AddRequrment(66, WorldCupReqiurmentType.time);
        level5004.AddRequrment(62, WorldCupReqiurmentType.time);
        level5004.AddRequrment(58, WorldCupReqiurmentType.time);
        level5004.AddRequrment(54, WorldCupReqiurmentType.time);
        level5004.AddRequrment(50, WorldCupReqiurmentType.time);
        level5004.AddRequrment(46, WorldCupReqiurmentType.time);
        level5004.AddRequrment(43, WorldCupReqiurmentType.time);
        level5004.AddRequrment(40, WorldCupReqiurmentType.time);

        levels.Add(level5004);

        WorldCupLevel level5005 = new WorldCupLevel(5005, LevelType.WorldCup);
        level5005.TimeTickUp = true;
        level5005.Laps = 8;
        level5005.TimeRequired = 120;
        // Ten pole thresholds, from 2 to 60.
        level5005.AddRequrment(2, WorldCupReqiurmentType.pole);
        level5005.AddRequrment(8, WorldCupReqiurmentType.pole);
        level5005.AddRequrment(12, WorldCupReqiurmentType.pole);
        level5005.AddRequrment(20, WorldCupReqiurmentType.pole);
        level5005.AddRequrment(30, WorldCupReqiurmentType.pole);
        level5005.AddRequrment(36, WorldCupReqiurmentType.pole);
        level5005.AddRequrment(42, WorldCupReqiurmentType.pole);
        level5005.AddRequrment(48, WorldCupReqiurmentType.pole);
        level5005.AddRequrment(54, WorldCupReqiurmentType.pole);
        level5005.AddRequrment(60, WorldCupReqiurmentType.pole);

        // Ten time thresholds, 93 down by 4 to 69 and then by 3 to 60. With ten of each kind, this
        // is the only world cup level whose pole and time counts match.
        level5005.AddRequrment(93, WorldCupReqiurmentType.time);
        level5005.AddRequrment(89, WorldCupReqiurmentType.time);
        level5005.AddRequrment(85, WorldCupReqiurmentType.time);
        level5005.AddRequrment(81, WorldCupReqiurmentType.time);
        level5005.AddRequrment(77, WorldCupReqiurmentType.time);
        level5005.AddRequrment(73, WorldCupReqiurmentType.time);
        level5005.AddRequrment(69, WorldCupReqiurmentType.time);
        level5005.AddRequrment(66, WorldCupReqiurmentType.time);
        level5005.AddRequrment(63, WorldCupReqiurmentType.time);
        level5005.AddRequrment(60, WorldCupReqiurmentType.time);

        levels.Add(level5005);

        WorldCupLevel level5006 = new WorldCupLevel(5006, LevelType.WorldCup);
        level5006.TimeTickUp = true;
        level5006.Laps = 6;
        level5006.TimeRequired = 120;
        // Eight pole thresholds, from 1 to 16.
        level5006.AddRequrment(1, WorldCupReqiurmentType.pole);
        level5006.AddRequrment(3, WorldCupReqiurmentType.pole);
        level5006.AddRequrment(6, WorldCupReqiurmentType.pole);
        level5006.AddRequrment(8, WorldCupReqiurmentType.pole);
        level5006.AddRequrment(10, WorldCupReqiurmentType.pole);
        level5006.AddRequrment(12, WorldCupReqiurmentType.pole);
        level5006.AddRequrment(14, WorldCupReqiurmentType.pole);
        level5006.AddRequrment(16, WorldCupReqiurmentType.pole);
        // This 120 entry sits with the pole block but is registered as time, so the level has
        // twelve time thresholds, falling by 5 from 120 to 65.
        level5006.AddRequrment(120, WorldCupReqiurmentType.time);

        level5006.AddRequrment(115, WorldCupReqiurmentType.time);
        level5006.AddRequrment(110, WorldCupReqiurmentType.time);
        level5006.AddRequrment(105, WorldCupReqiurmentType.time);
        level5006.AddRequrment(100, WorldCupReqiurmentType.time);
        level5006.AddRequrment(95, WorldCupReqiurmentType.time);
        level5006.AddRequrment(90, WorldCupReqiurmentType.time);
        level5006.AddRequrment(85, WorldCupReqiurmentType.time);
        level5006.AddRequrment(80, WorldCupReqiurmentType.time);
        level5006.AddRequrment(75, WorldCupReqiurmentType.time);
        level5006.AddRequrment(70, WorldCupReqiurmentType.time);
        level5006.AddRequrment(65, WorldCupReqiurmentType.time);

        levels.Add(level5006);

        WorldCupLevel level5007 = new WorldCupLevel(5007, LevelType.WorldCup);
        level5007.TimeTickUp = true;
        level5007.Laps = 5;
        level5007.TimeRequired = 120;
        // Eight pole thresholds, from 1 to 9 with 5 absent.
        level5007.AddRequrment(1, WorldCupReqiurmentType.pole);
        level5007.AddRequrment(2, WorldCupReqiurmentType.pole);
        level5007.AddRequrment(3, WorldCupReqiurmentType.pole);
        level5007.AddRequrment(4, WorldCupReqiurmentType.pole);
        level5007.AddRequrment(6, WorldCupReqiurmentType.pole);
        level5007.AddRequrment(7, WorldCupReqiurmentType.pole);
        level5007.AddRequrment(8, WorldCupReqiurmentType.pole);
        level5007.AddRequrment(9, WorldCupReqiurmentType.pole);
        // As in level 5006, the 120 time entry belongs to a run of twelve time thresholds falling
        // by 5 to 65, the same values as that level.
        level5007.AddRequrment(120, WorldCupReqiurmentType.time);

        level5007.AddRequrment(115, WorldCupReqiurmentType.time);
        level5007.AddRequrment(110, WorldCupReqiurmentType.time);
        level5007.AddRequrment(105, WorldCupReqiurmentType.time);
        level5007.AddRequrment(100, WorldCupReqiurmentType.time);
        level5007.AddRequrment(95, WorldCupReqiurmentType.time);
        level5007.AddRequrment(90, WorldCupReqiurmentType.time);
        level5007.AddRequrment(85, WorldCupReqiurmentType.time);
        level5007.AddRequrment(80, WorldCupReqiurmentType.time);
        level5007.AddRequrment(75, WorldCupReqiurmentType.time);
        level5007.AddRequrment(70, WorldCupReqiurmentType.time);
        level5007.AddRequrment(65, WorldCupReqiurmentType.time);

        levels.Add(level5007);

        WorldCupLevel level5008 = new WorldCupLevel(5008, LevelType.WorldCup);
        level5008.TimeTickUp = true;
        level5008.Laps = 12;
        level5008.TimeRequired = 120;
        // Same pole thresholds as level 5003 except that the second is 8 rather than 6.
        level5008.AddRequrment(2, WorldCupReqiurmentType.pole);
        level5008.AddRequrment(8, WorldCupReqiurmentType.pole);
        level5008.AddRequrment(12, WorldCupReqiurmentType.pole);
        level5008.AddRequrment(24, WorldCupReqiurmentType.pole);
        level5008.AddRequrment(30, WorldCupReqiurmentType.pole);
        level5008.AddRequrment(36, WorldCupReqiurmentType.pole);
        level5008.AddRequrment(42, WorldCupReqiurmentType.pole);
        level5008.AddRequrment(48, WorldCupReqiurmentType.pole);
        level5008.AddRequrment(54, WorldCupReqiurmentType.pole);

        // Eleven time thresholds: 87 down by 4 to 59, then by 3 to 50.
        level5008.AddRequrment(87, WorldCupReqiurmentType.time);
        level5008.AddRequrment(83, WorldCupReqiurmentType.time);
        level5008.AddRequrment(79, WorldCupReqiurmentType.time);
        level5008.AddRequrment(75, WorldCupReqiurmentType.time);
        level5008.AddRequrment(71, WorldCupReqiurmentType.time);
        level5008.AddRequrment(67, WorldCupReqiurmentType.time);
        level5008.AddRequrment(63, WorldCupReqiurmentType.time);
        level5008.AddRequrment(59, WorldCupReqiurmentType.time);
        level5008.AddRequrment(56, WorldCupReqiurmentType.time);
        level5008.AddRequrment(53, WorldCupReqiurmentType.time);
        level5008.AddRequrment(50, WorldCupReqiurmentType.time);

        levels.Add(level5008);

        WorldCupLevel level5009 = new WorldCupLevel(5009, LevelType.WorldCup);
        level5009.TimeTickUp = true;
        // A single-lap level with the most pole thresholds of any world cup level, fifteen values
        // from 2 to 21.
        level5009.Laps = 1;
        level5009.TimeRequired = 120;
        level5009.AddRequrment(2, WorldCupReqiurmentType.pole);
        level5009.AddRequrment(3, WorldCupReqiurmentType.pole);
        level5009.AddRequrment(4, WorldCupReqiurmentType.pole);
        level5009.AddRequrment(5, WorldCupReqiurmentType.pole);
        level5009.AddRequrment(7, WorldCupReqiurmentType.pole);
        level5009.AddRequrment(9, WorldCupReqiurmentType.pole);
        level5009.AddRequrment(11, WorldCupReqiurmentType.pole);
        level5009.AddRequrment(13, WorldCupReqiurmentType.pole);
        level5009.AddRequrment(15, WorldCupReqiurmentType.pole);
        level5009.AddRequrment(16, WorldCupReqiurmentType.pole);
        level5009.AddRequrment(17, WorldCupReqiurmentType.pole);
        level5009.AddRequrment(18, WorldCupReqiurmentType.pole);
        level5009.AddRequrment(19, WorldCupReqiurmentType.pole);
        level5009.AddRequrment(20, WorldCupReqiurmentType.pole);
        level5009.AddRequrment(21, WorldCupReqiurmentType.pole);


        // Only five time thresholds, falling by 10 from 60 to 20, the fewest of any world cup
        // level.
        level5009.AddRequrment(60, WorldCupReqiurmentType.time);
        level5009.AddRequrment(50, WorldCupReqiurmentType.time);
        level5009.AddRequrment(40, WorldCupReqiurmentType.time);
        level5009.AddRequrment(30, WorldCupReqiurmentType.time);
        level5009.AddRequrment(20, WorldCupReqiurmentType.time);

        levels.Add(level5009);

        WorldCupLevel level5010 = new WorldCupLevel(5010, LevelType.WorldCup);

        level5010.TimeTickUp = true;
        level5010.Laps = 10;
        level5010.TimeRequired = 120;
        // Nine pole thresholds at uneven steps, from 2 up to 72.
        level5010.AddRequrment(2, WorldCupReqiurmentType.pole);
        level5010.AddRequrment(8, WorldCupReqiurmentType.pole);
        level5010.AddRequrment(20, WorldCupReqiurmentType.pole);
        level5010.AddRequrment(28, WorldCupReqiurmentType.pole);
        level5010.AddRequrment(30, WorldCupReqiurmentType.pole);
        level5010.AddRequrment(45, WorldCupReqiurmentType.pole);
        level5010.AddRequrment(56, WorldCupReqiurmentType.pole);
        level5010.AddRequrment(64, WorldCupReqiurmentType.pole);
        level5010.AddRequrment(72, WorldCupReqiurmentType.pole);

        // Eleven time thresholds: 97 down by 4 to 69, then by 3 to 60.
        level5010.AddRequrment(97, WorldCupReqiurmentType.time);
        level5010.AddRequrment(93, WorldCupReqiurmentType.time);
        level5010.AddRequrment(89, WorldCupReqiurmentType.time);
        level5010.AddRequrment(85, WorldCupReqiurmentType.time);
        level5010.AddRequrment(81, WorldCupReqiurmentType.time);
        level5010.AddRequrment(77, WorldCupReqiurmentType.time);
        level5010.AddRequrment(73, WorldCupReqiurmentType.time);
        level5010.AddRequrment(69, WorldCupReqiurmentType.time);
        level5010.AddRequrment(66, WorldCupReqiurmentType.time);
        level5010.AddRequrment(63, WorldCupReqiurmentType.time);
        level5010.AddRequrment(60, WorldCupReqiurmentType.time);

        levels.Add(level5010);

        WorldCupLevel level5011 = new WorldCupLevel(5011, LevelType.WorldCup);
        level5011.TimeTickUp = true;
        level5011.Laps = 6;
        level5011.TimeRequired = 120;
        // Nine pole thresholds, from 2 to 45.
        level5011.AddRequrment(2, WorldCupReqiurmentType.pole);
        level5011.AddRequrment(8, WorldCupReqiurmentType.pole);
        level5011.AddRequrment(12, WorldCupReqiurmentType.pole);
        level5011.AddRequrment(19, WorldCupReqiurmentType.pole);
        level5011.AddRequrment(25, WorldCupReqiurmentType.pole);
        level5011.AddRequrment(30, WorldCupReqiurmentType.pole);
        level5011.AddRequrment(35, WorldCupReqiurmentType.pole);
        level5011.AddRequrment(40, WorldCupReqiurmentType.pole);
        level5011.AddRequrment(45, WorldCupReqiurmentType.pole);

        // Eleven time thresholds stepping down by 4, from 100 to 60.
        level5011.AddRequrment(100, WorldCupReqiurmentType.time);
        level5011.AddRequrment(96, WorldCupReqiurmentType.time);
        level5011.AddRequrment(92, WorldCupReqiurmentType.time);
        level5011.AddRequrment(88, WorldCupReqiurmentType.time);
        level5011.AddRequrment(84, WorldCupReqiurmentType.time);
        level5011.AddRequrment(80, WorldCupReqiurmentType.time);
        level5011.AddRequrment(76, WorldCupReqiurmentType.time);
        level5011.AddRequrment(72, WorldCupReqiurmentType.time);
        level5011.AddRequrment(68, WorldCupReqiurmentType.time);
        level5011.AddRequrment(64, WorldCupReqiurmentType.time);
        level5011.AddRequrment(60, WorldCupReqiurmentType.time);

        levels.Add(level5011);

        WorldCupLevel level5012 = new WorldCupLevel(5012, LevelType.WorldCup);
        level5012.TimeTickUp = true;
        level5012.Laps = 10;
        level5012.TimeRequired = 120;
        // Nine pole thresholds, from 1 to 27 in steps of 3 or 4.
        level5012.AddRequrment(1, WorldCupReqiurmentType.pole);
        level5012.AddRequrment(4, WorldCupReqiurmentType.pole);
        level5012.AddRequrment(7, WorldCupReqiurmentType.pole);
        level5012.AddRequrment(11, WorldCupReqiurmentType.pole);
        level5012.AddRequrment(15, WorldCupReqiurmentType.pole);
        level5012.AddRequrment(18, WorldCupReqiurmentType.pole);
        level5012.AddRequrment(21, WorldCupReqiurmentType.pole);
        level5012.AddRequrment(24, WorldCupReqiurmentType.pole);
        level5012.AddRequrment(27, WorldCupReqiurmentType.pole);

        // Eleven time thresholds falling by 5, from 125 to 75. The starting value, 125, is the
        // highest of any world cup level.
        level5012.AddRequrment(125, WorldCupReqiurmentType.time);
        level5012.AddRequrment(120, WorldCupReqiurmentType.time);
        level5012.AddRequrment(115, WorldCupReqiurmentType.time);
        level5012.AddRequrment(110, WorldCupReqiurmentType.time);
        level5012.AddRequrment(105, WorldCupReqiurmentType.time);
        level5012.AddRequrment(100, WorldCupReqiurmentType.time);
        level5012.AddRequrment(95, WorldCupReqiurmentType.time);
        level5012.AddRequrment(90, WorldCupReqiurmentType.time);
        level5012.AddRequrment(85, WorldCupReqiurmentType.time);
        level5012.AddRequrment(80, WorldCupReqiurmentType.time);
        level5012.AddRequrment(75, WorldCupReqiurmentType.time);

        levels.Add(level5012);
    }

    /// <summary>
    /// Scans the whole list on each call. Single throws InvalidOperationException both when no
    /// level has the id and when several do, so an id outside the three ranges, such as 16, raises
    /// an exception instead of returning null. If Levels has been set to null, Where throws
    /// ArgumentNullException instead.
    /// </summary>
    public static Level GetLevel(int id)
    {
        return levels.Where(x => x.Id == id).Single();
    }

    /// <summary>
    /// Compares exact runtime types, so only objects whose class is exactly MultiPlayerLevel are
    /// counted; a subclass would not match, and the LevelType property is not consulted. After one
    /// CreateLevels call this returns 6, and each call rescans the whole list.
    /// </summary>
    public static int NumberOfMultiplayerLevels()
    {
        return levels.Where(x => x.GetType() == typeof(MultiPlayerLevel)).Count();
    }

    /// <summary>
    /// The getter returns the stored list itself, so anything a caller adds to or removes from it
    /// changes what GetLevel and NumberOfMultiplayerLevels see. The setter swaps the whole store
    /// and leaves haveCreatedLevels as it was. A null value makes later GetLevel and
    /// NumberOfMultiplayerLevels calls throw ArgumentNullException from LINQ.
    /// </summary>
    public static List<Level> Levels
    {
        get
        {
            return levels;
        }
        set
        {
            levels = value;
        }
    }
}
