// The hangar (scene "Shop"): the ship on its stand, the inventory and gun shop slides, the test range and the cash shop.
// Warehouse.Init turns the camera a quarter turn: world y runs left to right on the screen, world x from top to bottom.
using UnityEngine;
using Make = Build;

static class ShopScene
{
    public static void Build()
    {
        new GameObject("InputManager").AddComponent<InputManager>();
        Camera camera = Scenes.Camera();
        camera.transform.position = new Vector3(0, 1.4f, -10);
        Tween(camera.gameObject, Vector3.zero);
        camera.gameObject.AddComponent<UpgradeShipGUI>().enabled = false;

        GameObject area = Make.Object("Area", null, 0, 2);
        Box(area, 16, 16).isTrigger = true;
        area.AddComponent<Area>();

        // Inventory and GunShop come before Warehouse: their Init loads the guns that Warehouse.Init then holds still.
        GameObject inventory = Slide("Inventory", 2.6f, 0.8f);
        inventory.AddComponent<Inventory>().m_ButtonRect = new Rect(0, Screen.height - 130, Screen.width, 130);
        Tween(inventory, new Vector3(-10, 0, 0));
        GameObject gunShop = Slide("GunShop", 5.2f, 1);
        gunShop.AddComponent<SpriteRenderer>();
        gunShop.AddComponent<GunShop>();
        Tween(gunShop, new Vector3(-10, 0, 0));

        // The test range: the gun under UpgradeShootTest fires along world y at the dummy, at the top of the screen.
        Make.Object("UpgradeShootTest", null, -4, 1).AddComponent<UpgradeShootTest>();
        // Warehouse.Awake empties the ship list before the dummy and the player's ship add themselves to it.
        Make.Object("Warehouse").AddComponent<Warehouse>().m_WarehouseActivated = true;
        GameObject aimMech = Make.Sprite("AimMech", null, -4, 4);
        Box(aimMech, 1, 1);
        aimMech.AddComponent<AimMech>();
        Make.Object("DamageCounter", Make.Object("Screen", aimMech.transform, 0.6f, 0).transform).AddComponent<TextMesh>();
        Make.Object("LoadPlayerSpaceship").AddComponent<LoadPlayerSpaceship>().m_IsLoadWarehouse = true;
        Make.Sprite("Shadows");

        OpenArmoryButton opener = ArmoryButton("OpenArmory", 3.9f);
        OpenArmoryButton closer = ArmoryButton("CloseArmory", 1.9f);
        closer.m_IsOpenArmory = false;
        opener.Opener = closer.Opener = opener.gameObject;
        opener.Closer = closer.Closer = closer.gameObject;
        closer.gameObject.SetActive(false);
        ArmoryButton("OpenSpaceship", -1).m_IsOpenSpaceship = true;

        new GameObject("SoundManager").AddComponent<SoundManager>();
        new GameObject("IAPSuccessListener").AddComponent<IAPSuccessListener>();
        new GameObject("RateMeGUI").AddComponent<RateMeGUI>();
        MenuScenes.CashShop();
    }

    // A strip of guns along world x (a column on the screen), dragged sideways through its collider.
    static GameObject Slide(string name, float y, float width)
    {
        GameObject go = Make.Object(name, null, 0, y);
        Box(go, 8, width).isTrigger = true;
        return go;
    }

    // A tween that waits, disabled, to move the object by the given offset (the slides leave on Play).
    static void Tween(GameObject go, Vector3 offset)
    {
        TweenPosition tween = go.AddComponent<TweenPosition>();
        tween.from = go.transform.localPosition;
        tween.to = tween.from + offset;
        tween.enabled = false;
    }

    static OpenArmoryButton ArmoryButton(string name, float y)
    {
        GameObject go = Make.Sprite(name, null, 2.5f, y);
        Box(go, 0.8f, 0.8f);
        return go.AddComponent<OpenArmoryButton>();
    }

    static BoxCollider2D Box(GameObject go, float width, float height)
    {
        BoxCollider2D box = go.AddComponent<BoxCollider2D>();
        box.size = new Vector2(width, height);
        return box;
    }
}
