/*
 * Hard-coded wave tables. Private factories each build one Wave holding one or more Wave.Ennemi
 * entries; each entry names an enemy prefab path, an occurrence count, an optional spline and its
 * timings. Public WavesLevel_XX methods return the waves for one level as a new list in its order.
 * Every call builds new objects, so changes to one returned list never reach later calls. Later
 * levels reuse the same factories with more occurrences or newer enemy paths.
 */
using UnityEngine;
using System.Collections.Generic;

public static class CodedWave
{
    /// <summary>
    /// Builds one entry of Level_01/00 repeated nbOccur times along the given spline, with
    /// m_TimeNextOccur 0.5 and a random start shoot range of 0 to 2. The chain combo is enabled,
    /// but m_ScoreChainCombo keeps the Wave default.
    /// </summary>
    static Wave WaveEnnemi00(string spline, int nbOccur)
    {
        Wave wave = new Wave();

            Wave.Ennemi new_ennemi = new Wave.Ennemi();
            new_ennemi.m_Ennemi = "Level_01/00";
            new_ennemi.m_NbOccurs = nbOccur;
            new_ennemi.m_Spline = spline;
            new_ennemi.m_TimeNextOccur = 0.5f;
            new_ennemi.m_TimeNextEnnemi = 2f;
            new_ennemi.m_IsRandomStartShoot = true;
            new_ennemi.m_MinStartShoot = 0f;
            new_ennemi.m_MaxStartShoot = 2f;

            wave.m_IsWaitingEndWave = true;
            wave.m_Ennemies.Add(new_ennemi);
            wave.m_ID = 0;
            wave.m_IsChainComboPossible = true;

        return wave;
    }
    /// <summary>
    /// Same shape as WaveEnnemi00 but with Level_01/01 and a combo score of 200 per occurrence. For
    /// example, nbOccur 5 gives 5 * 200 = 1000.
    /// </summary>
    static Wave WaveEnnemi01(string spline, int nbOccur)
    {
        Wave wave = new Wave();

        Wave.Ennemi new_ennemi = new Wave.Ennemi();
        new_ennemi.m_Ennemi = "Level_01/01";
        new_ennemi.m_NbOccurs = nbOccur;
        new_ennemi.m_Spline = spline;
        new_ennemi.m_TimeNextOccur = 0.5f;
        new_ennemi.m_TimeNextEnnemi = 2f;
        new_ennemi.m_IsRandomStartShoot = true;
        new_ennemi.m_MinStartShoot = 0f;
        new_ennemi.m_MaxStartShoot = 2f;

        wave.m_IsChainComboPossible = true;
        wave.m_ScoreChainCombo = nbOccur * 200;
        wave.m_IsWaitingEndWave = true;
        wave.m_Ennemies.Add(new_ennemi);
        wave.m_ID = 1;

        return wave;
    }
    /// <summary>
    /// Builds ten separate single-occurrence Level_01/02 entries with m_TimeNextEnnemi 1.5. Even i
    /// uses Spline_04 and odd i uses Spline_05, so the entries alternate starting with Spline_04.
    /// The combo score is a fixed 2000.
    /// </summary>
    static Wave WaveEnnemi02()
    {
        Wave wave = new Wave();

        for (int i = 0; i < 10; ++i)
        {
            Wave.Ennemi new_ennemi = new Wave.Ennemi();
            new_ennemi.m_Ennemi = "Level_01/02";
            new_ennemi.m_NbOccurs = 1;
            new_ennemi.m_Spline = i % 2 == 0 ? "Spline_04" : "Spline_05";
            new_ennemi.m_TimeNextEnnemi = 1.5f;
            wave.m_Ennemies.Add(new_ennemi);

            // Runs ten times with the same value, so the result matches a single assignment.
            wave.m_ID = 2;
        }

        wave.m_IsWaitingEndWave = true;
        wave.m_IsChainComboPossible = true;
        wave.m_ScoreChainCombo = 2000;

        return wave;
    }
    
    /// <summary>
    /// Three Level_01/04 occurrences with m_TimeNextOccur 10. No spline is set and the chain combo
    /// is not enabled.
    /// </summary>
    static Wave WaveEnnemi04()
    {
        Wave wave = new Wave();

        Wave.Ennemi new_ennemi = new Wave.Ennemi();
        new_ennemi.m_Ennemi = "Level_01/04";
        new_ennemi.m_NbOccurs = 3;
        new_ennemi.m_TimeNextOccur = 10f;
        new_ennemi.m_IsRandomStartShoot = true;
        new_ennemi.m_MinStartShoot = 0f;
        new_ennemi.m_MaxStartShoot = 2f;

        wave.m_IsWaitingEndWave = true;
        wave.m_Ennemies.Add(new_ennemi);
        wave.m_ID = 4;

        return wave;
    }
    /// <summary>
    /// Level_02/01 along the given spline, with the same timings and shoot range as WaveEnnemi00
    /// but no m_TimeNextEnnemi. It shares m_ID 1 with WaveEnnemi01 and scores 300 per occurrence,
    /// so nbOccur 10 gives 3000.
    /// </summary>
    static Wave WaveEnnemi05(string spline, int nbOccur)
    {
        Wave wave = new Wave();

        Wave.Ennemi new_ennemi = new Wave.Ennemi();
        new_ennemi.m_Ennemi = "Level_02/01";
        new_ennemi.m_NbOccurs = nbOccur;
        new_ennemi.m_Spline = spline;
        new_ennemi.m_TimeNextOccur = 0.5f;
        new_ennemi.m_IsRandomStartShoot = true;
        new_ennemi.m_MinStartShoot = 0f;
        new_ennemi.m_MaxStartShoot = 2f;
        wave.m_IsWaitingEndWave = true;
        wave.m_Ennemies.Add(new_ennemi);
        wave.m_ID = 1;
        wave.m_IsChainComboPossible = true;
        wave.m_ScoreChainCombo = nbOccur * 300;

        return wave;
    }
    /// <summary>
    /// Level_02/02 copy of WaveEnnemi02: ten alternating Spline_04 and Spline_05 entries, 1.5
    /// apart, with a combo score of 3000.
    /// </summary>
    static Wave WaveEnnemi06()
    {
        Wave wave = new Wave();

        for (int i = 0; i < 10; ++i)
        {
            Wave.Ennemi new_ennemi = new Wave.Ennemi();
            new_ennemi.m_Ennemi = "Level_02/02";
            new_ennemi.m_NbOccurs = 1;
            new_ennemi.m_Spline = i % 2 == 0 ? "Spline_04" : "Spline_05";
            new_ennemi.m_TimeNextEnnemi = 1.5f;
            wave.m_Ennemies.Add(new_ennemi);

            wave.m_ID = 2;
        }

        wave.m_IsWaitingEndWave = true;
        wave.m_IsChainComboPossible = true;
        wave.m_ScoreChainCombo = 3000;

        return wave;
    }
    /// <summary>
    /// Three Level_02/04 occurrences with m_TimeNextOccur 10 and no random start shoot. The id
    /// defaults to 4; levels 07 and 08 pass 2.
    /// </summary>
    static Wave WaveEnnemi07(int id = 4)
    {
        Wave wave = new Wave();

        Wave.Ennemi new_ennemi = new Wave.Ennemi();
        new_ennemi.m_Ennemi = "Level_02/04";
        new_ennemi.m_NbOccurs = 3;
        new_ennemi.m_TimeNextOccur = 10f;

        wave.m_IsWaitingEndWave = true;
        wave.m_Ennemies.Add(new_ennemi);
        wave.m_ID = id;

        return wave;
    }
    /// <summary>
    /// Five Level_03/05 occurrences with m_TimeNextOccur 5, under the given id.
    /// </summary>
    static Wave WaveEnnemi08(int id = 4)
    {
        Wave wave = new Wave();

        Wave.Ennemi new_ennemi = new Wave.Ennemi();
        new_ennemi.m_Ennemi = "Level_03/05";
        new_ennemi.m_NbOccurs = 5;
        new_ennemi.m_TimeNextOccur = 5f;

        wave.m_IsWaitingEndWave = true;
        wave.m_Ennemies.Add(new_ennemi);
        wave.m_ID = id;

        return wave;
    }
    /// <summary>
    /// Four single-occurrence entries with m_TimeNextEnnemi 6 and no spline or chain combo.
    /// </summary>
    static Wave WaveEnnemi09(int id = 4)
    {
        Wave wave = new Wave();

        for (int i = 0; i < 4; ++i)
        {
            Wave.Ennemi new_ennemi = new Wave.Ennemi();
            // Even i gives "Level_03/06" and odd i gives "Level_03/07", so the order is 06, 07,
            // 06, 07.
            new_ennemi.m_Ennemi = "Level_03/0" + (i % 2 == 0 ? "6" : "7");
            new_ennemi.m_NbOccurs = 1;
            new_ennemi.m_TimeNextEnnemi = 6f;
            wave.m_Ennemies.Add(new_ennemi);

            wave.m_ID = id;
        }

        wave.m_IsWaitingEndWave = true;

        return wave;
    }
    /// <summary>
    /// Level_03/08 along the given spline with m_TimeNextOccur 2 and a combo score of 500 per
    /// occurrence. For example, nbOccur 5 gives 2500.
    /// </summary>
    static Wave WaveEnnemi10(string spline, int nbOccur)
    {
        Wave wave = new Wave();

        Wave.Ennemi new_ennemi = new Wave.Ennemi();
        new_ennemi.m_Ennemi = "Level_03/08";
        new_ennemi.m_NbOccurs = nbOccur;
        new_ennemi.m_Spline = spline;
        new_ennemi.m_TimeNextOccur = 2f;
        wave.m_IsWaitingEndWave = true;
        wave.m_Ennemies.Add(new_ennemi);
        wave.m_ID = 1;
        wave.m_IsChainComboPossible = true;
        wave.m_ScoreChainCombo = nbOccur * 500;

        return wave;
    }
    /// <summary>
    /// Level_03/09 along the given spline with m_TimeNextOccur 1.5 and a combo score of 1000 per
    /// occurrence. For example, nbOccur 10 gives 10000.
    /// </summary>
    static Wave WaveEnnemi11(string spline, int nbOccur)
    {
        Wave wave = new Wave();

        Wave.Ennemi new_ennemi = new Wave.Ennemi();
        new_ennemi.m_Ennemi = "Level_03/09";
        new_ennemi.m_NbOccurs = nbOccur;
        new_ennemi.m_Spline = spline;
        new_ennemi.m_TimeNextOccur = 1.5f;
        wave.m_IsWaitingEndWave = true;
        wave.m_Ennemies.Add(new_ennemi);
        wave.m_ID = 1;
        wave.m_IsChainComboPossible = true;
        wave.m_ScoreChainCombo = nbOccur * 1000;

        return wave;
    }
    /// <summary>
    /// Four single-occurrence Level_04/01 entries, 6 apart, alternating Spline_08 for even i and
    /// Spline_09 for odd i, with no chain combo.
    /// </summary>
    static Wave WaveEnnemi12()
    {
        Wave wave = new Wave();

        for (int i = 0; i < 4; ++i)
        {
            Wave.Ennemi new_ennemi = new Wave.Ennemi();
            new_ennemi.m_Ennemi = "Level_04/01";
            new_ennemi.m_NbOccurs = 1;
            new_ennemi.m_Spline = i % 2 == 0 ? "Spline_08" : "Spline_09";
            new_ennemi.m_TimeNextEnnemi = 6f;
            wave.m_Ennemies.Add(new_ennemi);

            wave.m_ID = 2;
        }

        wave.m_IsWaitingEndWave = true;

        return wave;
    }

    /// <summary>
    /// Four waves: two lines of ten Level_01/00 enemies, then two of three Level_01/01 enemies.
    /// </summary>
    public static List<Wave> WavesLevel_00()
    {
        List<Wave> wave_list = new List<Wave>()
        {
            WaveEnnemi00("Spline_07", 10),
            WaveEnnemi00("Spline_10", 10),
            WaveEnnemi01("Spline_01", 3),
            WaveEnnemi01("Spline_02", 3)
        };

        return wave_list;
    }
    /// <summary>
    /// Six waves: Level_01/01 rises to five per line across three splines, then one WaveEnnemi02.
    /// </summary>
    public static List<Wave> WavesLevel_01()
    {
        List<Wave> wave_list = new List<Wave>()
        {
            WaveEnnemi00("Spline_07", 10),
            WaveEnnemi00("Spline_10", 10),
            WaveEnnemi01("Spline_01", 5),
            WaveEnnemi01("Spline_02", 5),
            WaveEnnemi01("Spline_03", 5),

            WaveEnnemi02()
        };

        return wave_list;
    }
    /// <summary>
    /// Nine waves: the Level_01 lines of the previous level, then two WaveEnnemi02 and two
    /// WaveEnnemi04.
    /// </summary>
    public static List<Wave> WavesLevel_02()
    {
        List<Wave> wave_list = new List<Wave>()
        {
            WaveEnnemi00("Spline_07", 10),
            WaveEnnemi00("Spline_10", 10),
            WaveEnnemi01("Spline_01", 5),
            WaveEnnemi01("Spline_02", 5),
            WaveEnnemi01("Spline_03", 5),

            WaveEnnemi02(),
            WaveEnnemi02(),
            WaveEnnemi04(),
            WaveEnnemi04()
        };

        return wave_list;
    }
    /// <summary>
    /// Seventeen waves. The Level_01/01 lines rise to ten each, with Spline_01 used twice, followed
    /// by the Level_02 WaveEnnemi05 and WaveEnnemi06 waves.
    /// </summary>
    public static List<Wave> WavesLevel_03()
    {
        List<Wave> wave_list = new List<Wave>()
        {
            WaveEnnemi00("Spline_07", 10),
            WaveEnnemi00("Spline_10", 10),

            WaveEnnemi01("Spline_01", 10),
            WaveEnnemi01("Spline_01", 10),
            WaveEnnemi01("Spline_02", 10),
            WaveEnnemi01("Spline_03", 10),

            WaveEnnemi02(),
            WaveEnnemi02(),
            WaveEnnemi04(),
            WaveEnnemi04(),
            WaveEnnemi04(),
            
            WaveEnnemi05("Spline_01", 5),
            WaveEnnemi05("Spline_01", 5),
            WaveEnnemi05("Spline_02", 5),
            WaveEnnemi05("Spline_03", 5),
            
            WaveEnnemi06(),
            WaveEnnemi06()
        };

        return wave_list;
    }
    /// <summary>
    /// Ten waves. Of the Level_01 factories only WaveEnnemi04 remains, followed by ten-per-line
    /// WaveEnnemi05, two WaveEnnemi06 and two WaveEnnemi07 with id 4.
    /// </summary>
    public static List<Wave> WavesLevel_04()
    {
        List<Wave> wave_list = new List<Wave>()
        {
            WaveEnnemi04(),
            WaveEnnemi04(),
            WaveEnnemi05("Spline_01", 10),
            WaveEnnemi05("Spline_01", 10),
            WaveEnnemi05("Spline_02", 10),
            WaveEnnemi05("Spline_03", 10),
            WaveEnnemi06(),
            WaveEnnemi06(),
            WaveEnnemi07(4),
            WaveEnnemi07(4)
        };

        return wave_list;
    }
    /// <summary>
    /// Ten waves, adding one WaveEnnemi08 and one WaveEnnemi09 at the end.
    /// </summary>
    public static List<Wave> WavesLevel_05()
    {
        List<Wave> wave_list = new List<Wave>()
        {
            WaveEnnemi05("Spline_01", 10),
            WaveEnnemi05("Spline_01", 10),
            WaveEnnemi05("Spline_02", 10),
            WaveEnnemi05("Spline_03", 10),
            WaveEnnemi06(),
            WaveEnnemi06(),
            WaveEnnemi07(4),
            WaveEnnemi07(4),
            WaveEnnemi08(4),
            WaveEnnemi09(4)
        };

        return wave_list;
    }
    /// <summary>
    /// Twelve waves. WaveEnnemi06 is dropped, and WaveEnnemi08 and WaveEnnemi09 appear three times
    /// each.
    /// </summary>
    public static List<Wave> WavesLevel_06()
    {
        List<Wave> wave_list = new List<Wave>()
        {
            WaveEnnemi05("Spline_01", 10),
            WaveEnnemi05("Spline_01", 10),
            WaveEnnemi05("Spline_02", 10),
            WaveEnnemi05("Spline_03", 10),
            WaveEnnemi07(4),
            WaveEnnemi07(4),
            WaveEnnemi08(4),
            WaveEnnemi08(4),
            WaveEnnemi08(4),
            WaveEnnemi09(4),
            WaveEnnemi09(4),
            WaveEnnemi09(4)
        };

        return wave_list;
    }
    /// <summary>
    /// Twelve waves. WaveEnnemi07 runs with id 2 here, and four WaveEnnemi10 lines of five follow.
    /// </summary>
    public static List<Wave> WavesLevel_07()
    {
        List<Wave> wave_list = new List<Wave>()
        {
            WaveEnnemi07(2),
            WaveEnnemi07(2),
            WaveEnnemi08(4),
            WaveEnnemi08(4),
            WaveEnnemi08(4),
            WaveEnnemi09(4),
            WaveEnnemi09(4),
            WaveEnnemi09(4),
            WaveEnnemi10("Spline_01", 5),
            WaveEnnemi10("Spline_01", 5),
            WaveEnnemi10("Spline_02", 5),
            WaveEnnemi10("Spline_03", 5)
        };

        return wave_list;
    }
    /// <summary>
    /// Sixteen waves: the previous level plus four WaveEnnemi11 lines of five.
    /// </summary>
    public static List<Wave> WavesLevel_08()
    {
        List<Wave> wave_list = new List<Wave>()
        {
            WaveEnnemi07(2),
            WaveEnnemi07(2),
            WaveEnnemi08(4),
            WaveEnnemi08(4),
            WaveEnnemi08(4),
            WaveEnnemi09(4),
            WaveEnnemi09(4),
            WaveEnnemi09(4),
            WaveEnnemi10("Spline_01", 5),
            WaveEnnemi10("Spline_01", 5),
            WaveEnnemi10("Spline_02", 5),
            WaveEnnemi10("Spline_03", 5),
            WaveEnnemi11("Spline_01", 5),
            WaveEnnemi11("Spline_01", 5),
            WaveEnnemi11("Spline_02", 5),
            WaveEnnemi11("Spline_03", 5)
        };

        return wave_list;
    }
    /// <summary>
    /// Sixteen waves, with WaveEnnemi10 raised to ten per line and two WaveEnnemi12 at the end.
    /// </summary>
    public static List<Wave> WavesLevel_09()
    {
        List<Wave> wave_list = new List<Wave>()
        {
            WaveEnnemi07(4),
            WaveEnnemi07(4),
            WaveEnnemi08(4),
            WaveEnnemi08(4),
            WaveEnnemi09(4),
            WaveEnnemi09(4),
            WaveEnnemi10("Spline_01", 10),
            WaveEnnemi10("Spline_01", 10),
            WaveEnnemi10("Spline_02", 10),
            WaveEnnemi10("Spline_03", 10),
            WaveEnnemi11("Spline_01", 5),
            WaveEnnemi11("Spline_01", 5),
            WaveEnnemi11("Spline_02", 5),
            WaveEnnemi11("Spline_03", 5),
            WaveEnnemi12(),
            WaveEnnemi12()
        };

        return wave_list;
    }
    /// <summary>
    /// Fourteen waves. WaveEnnemi10 is dropped, WaveEnnemi11 runs at ten per line (10000 combo
    /// each) and four WaveEnnemi12 close the level.
    /// </summary>
    public static List<Wave> WavesLevel_10()
    {
        List<Wave> wave_list = new List<Wave>()
        {
            WaveEnnemi07(4),
            WaveEnnemi07(4),
            WaveEnnemi08(4),
            WaveEnnemi08(4),
            WaveEnnemi09(4),
            WaveEnnemi09(4),
            WaveEnnemi11("Spline_01", 10),
            WaveEnnemi11("Spline_01", 10),
            WaveEnnemi11("Spline_02", 10),
            WaveEnnemi11("Spline_03", 10),
            WaveEnnemi12(),
            WaveEnnemi12(),
            WaveEnnemi12(),
            WaveEnnemi12()
        };

        return wave_list;
    }
}
