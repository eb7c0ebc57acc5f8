public static class CrystalPocket
{
    // Loaded from the save on first use, like Saver's RecordsData and CashShopData; whoever changes it saves it.
    static CrystalPocket()
    {
        Saver.LoadPocket();
    }

    public static int Gold { get; set; }

    public static void Reset()
    {
        Gold = 0;
    }
}
