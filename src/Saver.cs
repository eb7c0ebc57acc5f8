/*
 * Persists game state to separate binary files under Application.persistentDataPath and restores
 * it: inventory guns, the player's ship with its mounted guns, gold crystals, quests, records and
 * cash-shop flags. Each Save method builds a serializable snapshot through a nested data class and
 * writes it with BinaryFormatter, overwriting the file. Each Load method returns early when its
 * file is absent; otherwise it deserializes through SaveBinder and passes the result to a nested
 * Load or GetFrom method, which writes it back into live objects or singletons. CashShopData and
 * RecordsData load themselves the first time they are touched and fall back to defaults.
 */
using System.IO;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using UnityEngine;

using System;
using System.Collections.Generic;
using SmartLocalization;

public class Saver
{
    static string pathInventory = Application.persistentDataPath + "/Inventory.sav";
    static string pathSpaceship = Application.persistentDataPath + "/Spaceship.sav";
    static string pathPocket = Application.persistentDataPath + "/Pocket.sav";
    static string pathQuests = Application.persistentDataPath + "/Quests.sav";
    static string pathRecords = Application.persistentDataPath + "/Records.sav";
    /// <summary>
    /// Holds the cash-shop flags. ResetSave does not delete this file, so purchase flags outlive a
    /// progress reset.
    /// </summary>
    static string pathCashShop = Application.persistentDataPath + "/log.sav";

    /// <summary>
    /// Runs before any static member of Saver is first used, so the Mono variable is already set
    /// when any formatter here serializes or deserializes.
    /// </summary>
    static Saver()
    {
        System.Environment.SetEnvironmentVariable("MONO_REFLECTION_SERIALIZER", "yes");
    }

    /// <summary>
    /// Limits which types deserialization may create. Every Load method installs a new one, while
    /// Save methods write without a binder.
    /// </summary>
    sealed class SaveBinder : SerializationBinder
    {
        /// <summary>
        /// Resolves the stream's type name against its assembly name. A name that does not resolve,
        /// or that IsAllowed rejects, aborts the whole Deserialize call with
        /// SerializationException.
        /// </summary>
        public override Type BindToType(string assemblyName, string typeName)
        {
            Type type = Type.GetType(typeName + ", " + assemblyName);
            if (type != null && IsAllowed(type))
                return type;
            throw new SerializationException("Type not allowed in save file: " + typeName);
        }

        /// <summary>
        /// Accepts primitives, string, DateTime and any type from the assembly that declares Saver,
        /// looking through arrays and List&lt;T&gt; recursively. Example: List&lt;DateTime&gt;
        /// unwraps to DateTime and passes, and List&lt;GunData&gt; unwraps to a type in this
        /// assembly and passes, while Dictionary&lt;int,int&gt; matches no rule and is refused.
        /// </summary>
        static bool IsAllowed(Type type)
        {
            if (type.IsArray)
                return IsAllowed(type.GetElementType());
            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
                return IsAllowed(type.GetGenericArguments()[0]);
            return type.IsPrimitive || type == typeof(string) || type == typeof(DateTime) || type.Assembly == typeof(Saver).Assembly;
        }
    }

    /// <summary>
    /// FileMode.Create truncates any earlier file, so each save fully replaces the previous
    /// snapshot.
    /// </summary>
    public static void SaveInventory()
    {
        using (Stream stream = new FileStream(pathInventory, FileMode.Create, FileAccess.Write))
        {
            BinaryFormatter formatter = new BinaryFormatter();
            formatter.Serialize(stream, InventoryData.GetInventoryData());
        }
    }

    /// <summary>
    /// The saved guns are appended to Inventory.Instance.Guns without clearing it, so each call
    /// adds them again.
    /// </summary>
    public static void LoadInventory()
    {
        if (!File.Exists(pathInventory))
            return;
 
        using (Stream stream = new FileStream(pathInventory, FileMode.Open, FileAccess.Read))
        {
            BinaryFormatter formatter = new BinaryFormatter();
            formatter.Binder = new SaveBinder();
            // The as cast gives null when the file's root object is of another type.
            InventoryData invData = formatter.Deserialize(stream) as InventoryData;
            InventoryData.LoadGunInventory(invData);
        }
    }

    public static void SaveSpaceship()
    {
        // When the player object is inactive nothing is written, and the previous spaceship file,
        // if any, remains the last save.
        if (!Player.Instance.gameObject.activeSelf)
            return;

        using (Stream stream = new FileStream(pathSpaceship, FileMode.Create, FileAccess.Write))
        {
            BinaryFormatter formatter = new BinaryFormatter();
            formatter.Serialize(stream, SpaceshipData.GetSpaceshipData(Player.Instance.Spaceship));
        }
    }

    /// <summary>
    /// isLoadWarehouse only matters when a save exists. It decides whether restored guns get
    /// warehouse components.
    /// </summary>
    public static Spaceship LoadSpaceship(bool isLoadWarehouse)
    {
        if (!File.Exists(pathSpaceship))
        {
            // Without a save, a fresh prefab chosen by SpaceshipName is instantiated carrying only
            // what the prefab itself holds.
            return (UnityEngine.Object.Instantiate(Resources.Load<GameObject>("Prefabs/Player/" + SpaceshipName())) as GameObject).GetComponent<Spaceship>();
        }

        using (Stream stream = new FileStream(pathSpaceship, FileMode.Open, FileAccess.Read))
        {
            BinaryFormatter formatter = new BinaryFormatter();
            formatter.Binder = new SaveBinder();
            SpaceshipData shipData = formatter.Deserialize(stream) as SpaceshipData;
            return SpaceshipData.GetSpaceshipFromData(shipData, isLoadWarehouse);
        }
    }

    /// <summary>
    /// Picks a prefab name under Prefabs/Player. Skins apply only when the cash shop reports them
    /// available and the skin preference is 1, which is also its value when unset. Supporters then
    /// get GoldSpaceship and others SoLSpaceship; without a skin the result is Spaceship.
    /// </summary>
    static string SpaceshipName()
    {
        // Reading CashShopData.Instance can be the first touch of that class, which then loads its
        // file through its static constructor.
        if (CashShopData.Instance.m_IsSkinAvailable && PlayerPrefs.GetInt("skin", 1)==1)
        {
            if (CashShopData.Instance.m_IsSupporter)
            {
                return "GoldSpaceship";
            }
            else
            {
                return "SoLSpaceship";
            }
        }
        return "Spaceship";
    }

    public static void SavePocket()
    {
        using (Stream stream = new FileStream(pathPocket, FileMode.Create, FileAccess.Write))
        {
            BinaryFormatter formatter = new BinaryFormatter();
            formatter.Serialize(stream, PocketData.GetPocketData());
        }
    }

    public static void LoadPocket()
    {
        if (!File.Exists(pathPocket))
            return;

        using (Stream stream = new FileStream(pathPocket, FileMode.Open, FileAccess.Read))
        {
            BinaryFormatter formatter = new BinaryFormatter();
            formatter.Binder = new SaveBinder();
            PocketData pocketData = formatter.Deserialize(stream) as PocketData;
            PocketData.LoadPocket(pocketData);
        }
    }

    /// <summary>
    /// Snapshots QuestGUI.Instance in the order of its quest list, which LoadQuests relies on.
    /// </summary>
    public static void SaveQuests()
    {
        using (Stream stream = new FileStream(pathQuests, FileMode.Create, FileAccess.Write))
        {
            BinaryFormatter formatter = new BinaryFormatter();
            formatter.Serialize(stream, QuestsData.GetQuestsData(QuestGUI.Instance));
        }
    }

    public static void LoadQuests()
    {
        if (!File.Exists(pathQuests))
            return;

        using (Stream stream = new FileStream(pathQuests, FileMode.Open, FileAccess.Read))
        {
            BinaryFormatter formatter = new BinaryFormatter();
            formatter.Binder = new SaveBinder();
            QuestsData questsData = formatter.Deserialize(stream) as QuestsData;
            // Restores into the live QuestGUI.Instance, so that object must already exist and hold
            // its quest list.
            questsData.LoadQuests(QuestGUI.Instance);
        }
    }

    public static void SaveRecords()
    {
        using (Stream stream = new FileStream(pathRecords, FileMode.Create, FileAccess.Write))
        {
            BinaryFormatter formatter = new BinaryFormatter();
            formatter.Serialize(stream, RecordsData.GetRecordsData());
        }
    }

    /// <summary>
    /// Called from RecordsData's static constructor on first use. It sets Instance only when a file
    /// exists and leaves default creation to that constructor.
    /// </summary>
    public static void LoadRecords()
    {
        if (!File.Exists(pathRecords))
            return;

        using (Stream stream = new FileStream(pathRecords, FileMode.Open, FileAccess.Read))
        {
            BinaryFormatter formatter = new BinaryFormatter();
            formatter.Binder = new SaveBinder();
            RecordsData recordsData = formatter.Deserialize(stream) as RecordsData;
            RecordsData.LoadRecords(recordsData);
        }
    }

    public static void SaveCashShop()
    {
        using (Stream stream = new FileStream(pathCashShop, FileMode.Create, FileAccess.Write))
        {
            BinaryFormatter formatter = new BinaryFormatter();
            formatter.Serialize(stream, CashShopData.GetCashShopData());
        }
    }

    /// <summary>
    /// Like LoadRecords, runs from CashShopData's static constructor and assigns Instance only when
    /// the file is present.
    /// </summary>
    public static void LoadCashShopData()
    {
        if (!File.Exists(pathCashShop))
            return;

        using (Stream stream = new FileStream(pathCashShop, FileMode.Open, FileAccess.Read))
        {
            BinaryFormatter formatter = new BinaryFormatter();
            formatter.Binder = new SaveBinder();
            CashShopData cashShopData = formatter.Deserialize(stream) as CashShopData;
            CashShopData.LoadCashShopData(cashShopData);
        }
    }

    /// <summary>
    /// Covers inventory, spaceship and gold. Quests, records and cash-shop data are written only by
    /// their own Save methods.
    /// </summary>
    public static void SaveAll ()
    {
        SaveInventory();
        SaveSpaceship();
        SavePocket();
    }

    /// <summary>
    /// Deletes five save files (File.Delete does not throw for a missing file), resets in-memory
    /// records and crystals, and restores option and tutorial preferences.
    /// </summary>
    public static void ResetSave()
    {
        File.Delete(pathInventory);
        File.Delete(pathSpaceship);
        File.Delete(pathPocket);
        File.Delete(pathQuests);
        File.Delete(pathRecords);

        // The files are deleted first. If RecordsData has not been touched yet, its static
        // constructor finds no file and starts from defaults before Reset runs.
        RecordsData.Instance.Reset();
        CrystalPocket.Reset();

        PlayerPrefs.SetFloat("music", 1);
        PlayerPrefs.SetFloat("sound", 0.5f);
        PlayerPrefs.SetInt("vibration", 1);
        PlayerPrefs.SetInt("GameCount", 0);
        PlayerPrefs.SetFloat("GoldDropMultiplier", 1f);

        PlayerPrefs.SetInt("TutoWarehouse", 0);
        PlayerPrefs.SetInt("TutoGunShop", 0);
        PlayerPrefs.SetInt("TutoInventory", 0);
        PlayerPrefs.SetInt("TutoUpgradeGun", 0);
        PlayerPrefs.SetInt("TutoUpgradeShip", 0);
        PlayerPrefs.SetInt("TutoGoal", 0);
        PlayerPrefs.SetInt("TutoGame", 0);
        // Tutorial flags are zeroed, while EndGame is removed, so PlayerPrefs.HasKey reports it
        // absent.
        PlayerPrefs.DeleteKey("EndGame");

        PlayerPrefs.Save();
    }

    /// <summary>
    /// Asks IAP to restore completed transactions. The callback is given a restored product
    /// identifier and re-unlocks the matching pack.
    /// </summary>
    public static void ResetIAP()
    {
        string productIdNoAds = "sonoflight.noadspack2";
        string productIdSupportPack = "sonoflight.supportpack";

        IAP.restoreCompletedTransactions((productId) =>
        {
            Debug.Log("restored purchased product: " + productId);
            // Identifiers other than these two are only logged.
            if (productId == productIdNoAds)
            {
                IAPSuccessListener.UnlockNoAdsPack();
                // The popup is a component added to the main camera's object and filled in after
                // creation with localized text and the OK style.
                PopupGUI popup = Camera.main.gameObject.AddComponent<PopupGUI>();
                popup.m_Title = LanguageManager.Instance.GetTextValue("RestoreTransaction");
                popup.m_Content = LanguageManager.Instance.GetTextValue("PurchaseSuccessDesc");
                popup.m_PopUpStyle = PopupGUI.pupupStyle.OK;
            }
            else if (productId == productIdSupportPack)
            {
                IAPSuccessListener.UnlockSupporterPack();
                PopupGUI popup = Camera.main.gameObject.AddComponent<PopupGUI>();
                popup.m_Title = LanguageManager.Instance.GetTextValue("RestoreTransaction");
                popup.m_Content = LanguageManager.Instance.GetTextValue("PurchaseSuccessDesc");
                popup.m_PopUpStyle = PopupGUI.pupupStyle.OK;
            }
        });
    }

    [Serializable]
    public class CashShopData
    {
        public static CashShopData Instance;
        /// <summary>
        /// Runs on first access to CashShopData. It loads the file through Saver, which assigns
        /// Instance, and creates a default object only when nothing was loaded.
        /// </summary>
        static CashShopData()
        {
            Saver.LoadCashShopData();

            if (Instance == null)
                Instance = new CashShopData();
        }

        /// <summary>
        /// Defaults for a fresh install: not a supporter, no skin, ads on.
        /// </summary>
        public bool m_IsSupporter = false;
        public bool m_IsSkinAvailable = false;
        public bool m_IsAdsActive = true;

        public static CashShopData GetCashShopData ()
        {
            return Instance;
        }

        public static void LoadCashShopData(CashShopData cashShopData)
        {
            Instance = cashShopData;
        }
    }

    [Serializable]
    public class RecordsData
    {
        public static RecordsData Instance;
        /// <summary>
        /// Self-loading singleton in the same way as CashShopData.
        /// </summary>
        static RecordsData()
        {
            Saver.LoadRecords();

            if (Instance == null)
                Instance = new RecordsData();
        }

        /// <summary>
        /// Sets every stored field back to its declared default and leaves the file alone.
        /// ResetSave calls this after deleting the file.
        /// </summary>
        public void Reset ()
        {
            m_BestDistance = 0;
            m_BestScore = 0;
            m_IsUltimateActive = false;
            m_IsBomberActive = false;
            m_IsDroperActive = false;
            m_IsAidShipActive = false;
            m_IsEnergyserActive = false;
            m_IsSpeederActive = false;
            m_IsCashShopFacebookClicked = false;
            m_IsCashShopTwitterClicked = false;
            m_IsNyanWingActive = false;
            m_TotalPlayedTime = 0;
        }

        public int m_BestDistance = 0;
        public int m_BestScore = 0;
        public bool m_IsUltimateActive = false;
        public bool m_IsBomberActive = false;
        public bool m_IsDroperActive = false;
        public bool m_IsAidShipActive = false;
        public bool m_IsEnergyserActive = false;
        public bool m_IsSpeederActive = false;
        public bool m_IsCashShopFacebookClicked = false;
        public bool m_IsCashShopTwitterClicked = false;
        public bool m_IsNyanWingActive = false;
        public float m_TotalPlayedTime = 0;

        public static RecordsData GetRecordsData()
        {
            return Instance;
        }

        public static void LoadRecords(RecordsData recordsData)
        {
            Instance = recordsData;
        }
    }

    [Serializable]
    public class QuestsData
    {
        /// <summary>
        /// Entries are positional: index i belongs to the i-th quest of the Quests object it was
        /// taken from.
        /// </summary>
        public List<QuestData> m_Quests = new List<QuestData>();
        public List<int> m_AtivatedQuest = new List<int>();
        public int m_CompletedQuestCount = 0;

        /// <summary>
        /// Copies entry i onto qs.m_Quests[i], so qs must list its quests in the same order and
        /// hold at least as many as were saved. The counters are restored next, and
        /// RestoreMissedQuests runs last, once every flag is in place.
        /// </summary>
        public void LoadQuests(Quests qs)
        {
            int i = 0;
            foreach(QuestData qd in m_Quests)
            {
                qd.LoadQuest(qs.m_Quests[i++]);
            }
            qs.m_CompletedQuestCount = m_CompletedQuestCount;
            // Assigns the deserialized list itself, so qs shares it with this object from now on.
            qs.m_ActivatedQuest = m_AtivatedQuest;
            qs.RestoreMissedQuests();
        }

        /// <summary>
        /// The live activated-quest list is referenced, not copied. Saver serializes it
        /// immediately.
        /// </summary>
        public static QuestsData GetQuestsData(Quests qs)
        {
            QuestsData qd = new QuestsData();
            qd.m_AtivatedQuest = qs.m_ActivatedQuest;
            qd.m_CompletedQuestCount = qs.m_CompletedQuestCount;
            foreach (Quest q in qs.m_Quests)
            {
                qd.m_Quests.Add(QuestData.GetQuestData(q));
            }
            return qd;
        }
    }

    [Serializable]
    public class QuestData
    {
        public bool m_IsCompleted = false;
        public QuestData()
        {

        }

        public QuestData(Quest q)
        {
            m_IsCompleted = q.m_IsCompleted;
        }

        /// <summary>
        /// Typed records may override this; the base copies only the completion flag.
        /// </summary>
        public virtual void LoadQuest (Quest q)
        {
            q.m_IsCompleted = m_IsCompleted;
        }

        /// <summary>
        /// Returns the typed record for the first matching is-test, so when one quest type derives
        /// from another, the derived one must be tested earlier. A quest that matches none yields
        /// null, and GetQuestsData still adds that null to its list.
        /// </summary>
        public static QuestData GetQuestData (Quest q)
        {
            if (q is SpeedQuest)
            {
                return new SpeedQuestData(q as SpeedQuest);
            }
            else if (q is DistanceQuest)
            {
                return new DistanceQuestData(q as DistanceQuest);
            }
            else if (q is DistTimeQuest)
            {
                return new DistTimeQuestData(q as DistTimeQuest);
            }
            else if (q is TotalEnemyKilledQuest)
            {
                return new TotEnemyKilledQuestData(q as TotalEnemyKilledQuest);
            }
            else if (q is EnemyKilledQuest)
            {
                return new EnemyKilledQuestData(q as EnemyKilledQuest);
            }
            else if (q is TotalCrystalQuest)
            {
                return new TotalCrystalQuestData(q as TotalCrystalQuest);
            }
            else if (q is CrystalQuest)
            {
                return new CrystalQuestData(q as CrystalQuest);
            }
            else if (q is TotalBoostQuest)
            {
                return new TotalBoostQuestData(q as TotalBoostQuest);
            }
            else if (q is BoostQuest)
            {
                return new BoostQuestData(q as BoostQuest);
            }
            else if (q is TotalPerfectLaunchQuest)
            {
                return new TotPerfectLaunchQuestData(q as TotalPerfectLaunchQuest);
            }
            else if (q is PerfectLaunchQuest)
            {
                return new PerfectLaunchQuestData(q as PerfectLaunchQuest);
            }
            else if (q is TotalUltimateQuest)
            {
                return new TotUltimateQuestData(q as TotalUltimateQuest);
            }
            else if (q is UltimateQuest)
            {
                return new UltimateQuestData(q as UltimateQuest);
            }
            else if (q is TotalNuclearExplosionQuest)
            {
                return new TotNuclearExplosionQuestData(q as TotalNuclearExplosionQuest);
            }
            else if (q is NuclearExplosionQuest)
            {
                return new NuclearExplosionQuestData(q as NuclearExplosionQuest);
            }
            else if (q is OneNuclearExplosionQuest)
            {
                return new OneNuclearExplosionQuestData(q as OneNuclearExplosionQuest);
            }
            else if (q is ComboBoostQuest)
            {
                return new ComboBoostQuestData(q as ComboBoostQuest);
            }
            else if (q is TotalRainbowBoostQuest)
            {
                return new TotRainbowQuestData(q as TotalRainbowBoostQuest);
            }
            else if (q is NoGunsQuest)
            {
                return new NoGunsQuestData(q as NoGunsQuest);
            }
            return null;
        }
    }

    [Serializable]
    public class PocketData
    {
        /// <summary>
        /// Private, yet BinaryFormatter still writes it, because it serializes fields regardless of
        /// visibility.
        /// </summary>
        int m_GoldCrystal;

        public static PocketData GetPocketData()
        {
            PocketData data = new PocketData();
            data.m_GoldCrystal = CrystalPocket.Gold;
            return data;
        }

        public static void LoadPocket (PocketData pocketData)
        {
            CrystalPocket.Gold = pocketData.m_GoldCrystal;
        }
    }

    [Serializable]
    public class InventoryData
    {
        List<GunData> m_Guns = new List<GunData>();

        /// <summary>
        /// Takes the Gun component of each object in Inventory.Instance.Guns. An object without one
        /// is stored as a null entry.
        /// </summary>
        public static InventoryData GetInventoryData()
        {
            InventoryData invData = new InventoryData();

            foreach (GameObject gObj in Inventory.Instance.Guns)
            {
                invData.m_Guns.Add(GunData.GetGunData(gObj.GetComponent<Gun>()));
            }
            
            return invData;
        }

        /// <summary>
        /// Instantiates each saved gun, gives it a GunLevelInfo pointing at its Gun and appends it
        /// to Inventory.Instance.Guns. LoadGuns runs only after every gun has been added.
        /// </summary>
        public static void LoadGunInventory (InventoryData invData)
        {
            
            foreach (GunData gData in invData.m_Guns)
            {
                GameObject gun = GunData.GetGunFromData(gData).gameObject;
                gun.AddComponent<GunLevelInfo>().m_Gun = gun.GetComponent<Gun>();
                Inventory.Instance.Guns.Add(gun);
            }
            Inventory.Instance.LoadGuns();
        }
    }

    [Serializable]
    public class GunData
    {
        public string m_prefabPath;
        /// <summary>
        /// m_upgrades and m_TimeStartUpgrading run in parallel, one entry per upgrade tree in tree
        /// order.
        /// </summary>
        List<int> m_upgrades = new List<int>();
        List<DateTime> m_TimeStartUpgrading = new List<DateTime>();
        List<int> m_NanoTechnology = new List<int>();

        public static GunData GetGunData (Gun gun)
        {
            // A null gun yields null, which SpaceshipData stores for an anchor without a gun.
            if (gun == null)
                return null;

            GunData gunData = new GunData();
            
            gunData.m_prefabPath = gun.m_PrefabPath;
            if (gun.m_UpgradeTrees != null)
            {
                foreach (UpgradeTree uTree in gun.m_UpgradeTrees)
                {
                    gunData.m_upgrades.Add(uTree.CurrentUpgrade());
                    if (uTree.IsUpgrading)
                    {
                        gunData.m_TimeStartUpgrading.Add(uTree.TimeStartUpgrade);
                    }
                    else
                    {
                        // DateTime.MinValue marks a tree that is not upgrading, so both lists keep
                        // the same length. Example: trees at levels 2 and 0, with only the first
                        // upgrading, give upgrades [2, 0] and start times [start, MinValue].
                        gunData.m_TimeStartUpgrading.Add(DateTime.MinValue);
                    }
                        
                }
            }
                
            
            // Each nanotechnology is stored by its IndexNano and rebuilt from that index on load.
            foreach(Nanotechnology nano in gun.m_Nanotechnology)
            {
                gunData.m_NanoTechnology.Add(nano.IndexNano);
            }

            return gunData;
        }
        
        /// <summary>
        /// The prefab must still have at least as many upgrade trees as were saved, because entries
        /// are applied by position.
        /// </summary>
        public static Gun GetGunFromData (GunData gunData)
        {
            GameObject gun = UnityEngine.Object.Instantiate(Resources.Load<GameObject>(gunData.m_prefabPath)) as GameObject;
            Gun g = gun.GetComponent<Gun>();
            g.m_PrefabPath = gunData.m_prefabPath;
            int i = 0;
            foreach(int u in gunData.m_upgrades)
            {
                // Levels are forced first. Running upgrades are then restarted with their saved
                // start time rather than the current time.
                g.m_UpgradeTrees[i].ForceUpgradeLevel(u);
                i++;
            }

            i = 0;
            foreach(DateTime d in gunData.m_TimeStartUpgrading)
            {
                if (d != DateTime.MinValue)
                {
                    g.m_UpgradeTrees[i].RestartUpgrade(d);
                }
                i++;
            }
                

            foreach(int n in gunData.m_NanoTechnology)
            {
                // Rebuilt nanotechnologies are appended to whatever the prefab's list already
                // holds.
                g.m_Nanotechnology.Add(Nanotechnology.GetNanoFromIdx(g, n));
            }

            return g;
        }
    }

    [Serializable]
    public class SpaceshipData
    {
        public string m_prefabPath;
        List<int> m_upgrades = new List<int>();
        List<DateTime> m_TimeStartUpgrading = new List<DateTime>();
        List<GunData> m_Guns = new List<GunData>();

        public static SpaceshipData GetSpaceshipData (Spaceship spaceship)
        {
            SpaceshipData shipData = new SpaceshipData();

            shipData.m_prefabPath = spaceship.m_PrefabPath;
            if (spaceship.m_UpgradeTrees != null)
            {
                foreach (UpgradeTree uTree in spaceship.m_UpgradeTrees)
                {
                    shipData.m_upgrades.Add(uTree.CurrentUpgrade());
                    if (uTree.IsUpgrading)
                    {
                        shipData.m_TimeStartUpgrading.Add(uTree.TimeStartUpgrade);
                    }
                    else
                    {
                        shipData.m_TimeStartUpgrading.Add(DateTime.MinValue);
                    }
                }
            }
                
                
            // Always records five entries, one for each child named Anchor 01 to Anchor 05
            // (i.ToString("00") turns 1 into "01").
            for(int i=1; i<=5; i++)
            {
                Anchor a = spaceship.transform.FindChild("Anchor " + i.ToString("00")).GetComponent<Anchor>();
                Gun g;
                // With more than one child the gun is read from child 1, otherwise from child 0.
                // If that child has no Gun, the slot is stored as null.
                if (a.transform.childCount > 1)
                {
                    g = a.transform.GetChild(1).GetComponent<Gun>();
                }
                else
                {
                    g = a.transform.GetChild(0).GetComponent<Gun>();
                }
                shipData.m_Guns.Add(GunData.GetGunData(g));
            }

            return shipData;
        }

        public static Spaceship GetSpaceshipFromData (SpaceshipData shipData, bool isLoadWarehouse)
        {
            // The prefab comes from the current SpaceshipName choice, not from the stored path,
            // which is only copied onto the new ship. A skin change between sessions therefore
            // swaps the model while keeping upgrades and guns.
            string path = "Prefabs/Player/" + SpaceshipName();
            GameObject shipObj = UnityEngine.Object.Instantiate(Resources.Load<GameObject>(path)) as GameObject;
            Spaceship s = shipObj.GetComponent<Spaceship>();
            s.m_PrefabPath = shipData.m_prefabPath;
            int i = 0;
            foreach (int u in shipData.m_upgrades)
            {
                s.m_UpgradeTrees[i].ForceUpgradeLevel(u);
                i++;
            }

            i = 0;
            foreach (DateTime upgradeStartTime in shipData.m_TimeStartUpgrading)
            {
                if (upgradeStartTime != DateTime.MinValue)
                {
                    s.m_UpgradeTrees[i].RestartUpgrade(upgradeStartTime);
                }
                i++;
            }

            Anchor[] anchors = s.GetComponentsInChildren<Anchor>();
            i = 1;

            // Entry i-1 belongs to anchor number i. Null entries leave their anchor untouched and
            // still available.
            for(; i<=shipData.m_Guns.Count; i++)
            {
                if (shipData.m_Guns[i-1] == null)
                    continue;
                Anchor a = s.transform.FindChild("Anchor " + i.ToString("00")).GetComponent<Anchor>();
                Gun g = GunData.GetGunFromData(shipData.m_Guns[i-1]);
                
                // In the warehouse view each mounted gun also gets GunLevelInfo and DragAndDrop
                // components.
                if (isLoadWarehouse)
                {
                    g.gameObject.AddComponent<GunLevelInfo>().m_Gun = g;
                    g.gameObject.AddComponent<DragAndDrop>();
                }
                

                // The anchor is marked occupied, then the gun is parented to it and snapped to its
                // origin with no rotation.
                a.m_IsAvailable = false;
                g.transform.parent = a.transform;

                g.transform.localPosition = Vector3.zero;
                g.transform.localRotation = Quaternion.identity;
            }

            return s;
        }
    }
}
