using System;
using System.Collections.Generic;
using SmartLocalization;

/// <summary>
/// Ordered chain of timed upgrade levels for a gun or a ship. CurrentUpgrade is the 1-based level
/// that comes next (or is being upgraded); the timer runs on the wall clock, so Saver can restore it.
/// </summary>
public abstract class UpgradeTree
{
    static List<UpgradeTree> s_UpgradingTrees = new List<UpgradeTree>();

    public BaseUpgrade[] UpgradesInfos;
    string m_NameKey;
    bool m_IsUpgrading;
    DateTime m_TimeStartUpgrade = DateTime.MinValue;

    protected UpgradeTree(string nameKey, params BaseUpgrade[] upgrades)
    {
        m_NameKey = nameKey;
        UpgradesInfos = upgrades;
    }

    public string Name
    {
        get { return LanguageManager.Instance.GetTextValue(m_NameKey); }
    }

    public bool IsUpgrading
    {
        get { return m_IsUpgrading; }
    }

    public DateTime TimeStartUpgrade
    {
        get { return m_TimeStartUpgrade; }
    }

    public override string ToString()
    {
        string text = "";
        for (int i = 0; i < UpgradesInfos.Length; ++i)
        {
            text += (i + 1) + ": " + UpgradesInfos[i] + "\n";
        }
        return text.TrimEnd();
    }

    public int UpgradeCount()
    {
        return UpgradesInfos.Length;
    }

    public int CurrentUpgrade()
    {
        int done = 0;
        while (done < UpgradesInfos.Length && UpgradesInfos[done].IsUpgraded())
        {
            ++done;
        }
        return done + 1;
    }

    public bool CanUpgrade()
    {
        int cur = CurrentUpgrade();
        return !m_IsUpgrading && cur <= UpgradesInfos.Length && UpgradesInfos[cur - 1].CanUpgrade();
    }

    public Price GetPrice()
    {
        return UpgradesInfos[CurrentUpgrade() - 1].GetPrice();
    }

    public float GetTimeUpgrading()
    {
        return UpgradesInfos[CurrentUpgrade() - 1].GetTimeUpgrading();
    }

    public float GetTimeLeftUpgrading()
    {
        if (!m_IsUpgrading)
        {
            return 0;
        }
        return Math.Max(0, GetTimeUpgrading() - (float)(DateTime.Now - m_TimeStartUpgrade).TotalSeconds);
    }

    public void StartUpgrade()
    {
        if (!CanUpgrade())
        {
            return;
        }
        GetPrice().Buy();
        RestartUpgrade(DateTime.Now);
    }

    public void RestartUpgrade(DateTime start)
    {
        // Trees of an earlier scene restored from the same save are left behind: drop them.
        s_UpgradingTrees.RemoveAll(t => t.GetType() == GetType() && t.m_TimeStartUpgrade == start);
        m_TimeStartUpgrade = start;
        m_IsUpgrading = true;
        s_UpgradingTrees.Add(this);
        // Restored after its time has run out: done wherever the ship or the gun is loaded.
        if (GetTimeLeftUpgrading() <= 0)
        {
            EndUpgrade();
        }
    }

    public void EndUpgrade()
    {
        if (!m_IsUpgrading)
        {
            return;
        }
        UpgradesInfos[CurrentUpgrade() - 1].ForceUpgrade();
        m_IsUpgrading = false;
        m_TimeStartUpgrade = DateTime.MinValue;
        s_UpgradingTrees.Remove(this);
    }

    public void ForceUpgradeLevel(int level)
    {
        for (int i = CurrentUpgrade(); i < level && i <= UpgradesInfos.Length; ++i)
        {
            UpgradesInfos[i - 1].ForceUpgrade();
        }
    }

    public static void UpdateUpgradingTrees()
    {
        for (int i = s_UpgradingTrees.Count - 1; i >= 0; --i)
        {
            if (s_UpgradingTrees[i].GetTimeLeftUpgrading() <= 0)
            {
                s_UpgradingTrees[i].EndUpgrade();
            }
        }
    }
}
