/// <summary>
/// Holds a gold cost and checks it or moves it against CrystalPocket.Gold: Buy takes it only when
/// affordable, and GetReward adds it.
/// </summary>
public class Price
{
    public int Gold { get; set; }

    public Price(int gold)
    {
        Gold = gold;
    }

    public bool IsAffordable()
    {
        return Gold <= CrystalPocket.Gold;
    }

    // Callers save the pocket (Saver.SavePocket / SaveAll) themselves.
    public void Buy()
    {
        if (IsAffordable())
            CrystalPocket.Gold -= Gold;
    }

    public void GetReward()
    {
        CrystalPocket.Gold += Gold;
    }
}
