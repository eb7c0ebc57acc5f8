// Prefab builders: each makes the template of one Resources path that a job loads.
static class Prefabs
{
    public static void Register()
    {
        MenuPrefabs.Register();
        ShipPrefabs.Register();
        BattlePrefabs.Register();
        BossPrefabs.Register();
    }
}
