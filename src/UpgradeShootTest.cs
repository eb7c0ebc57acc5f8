using UnityEngine;

/// <summary>
/// The hangar's test range: the gun placed under this transform fires at the AimMech dummy while
/// BuyGunGUI or UpgradeGunGUI is open, then goes back to where it came from.
/// </summary>
public class UpgradeShootTest : BaseScript
{
    public static UpgradeShootTest Instance;
    public bool m_IsUpgrade;
    public bool m_ShootTestActivated;

    private Gun m_Gun;

    private void Awake()
    {
        Instance = this;
    }

    public void Activate()
    {
        m_ShootTestActivated = true;
        PlaceGun(GetComponentInChildren<Gun>());

        if (m_IsUpgrade)
        {
            gameObject.AddComponent<UpgradeGunGUI>().m_Gun = m_Gun;
        }
        else
        {
            gameObject.AddComponent<BuyGunGUI>().m_Gun = m_Gun;
        }
    }

    public void Deactivate()
    {
        Deactivate(false);
    }

    public void Deactivate(bool sold)
    {
        m_ShootTestActivated = false;
        m_Gun.StopShoot();

        DragAndDrop dragAndDrop = m_Gun.GetComponent<DragAndDrop>();
        Transform oldParent = dragAndDrop ? dragAndDrop.m_OldParent : null;
        Anchor anchor = oldParent ? oldParent.GetComponent<Anchor>() : null;

        if (sold)
        {
            if (anchor)
            {
                anchor.m_IsAvailable = true;
            }
        }
        else if (m_Gun.transform.parent == transform)
        {
            // Shop guns are handed back with no parent: GunShop takes them back to its slide.
            m_Gun.transform.parent = oldParent;
            m_Gun.transform.localRotation = Quaternion.identity;
            if (anchor)
            {
                m_Gun.transform.localPosition = Vector3.zero;
            }
        }
        m_Gun = null;
    }

    public void SwitchGun(Gun gun)
    {
        m_Gun.StopShoot();
        m_Gun.enabled = false;
        m_Gun.transform.parent = GunShop.Instance.transform.FindChild("Slide");

        gun.transform.parent = transform;
        PlaceGun(gun);
    }

    private void PlaceGun(Gun gun)
    {
        m_Gun = gun;
        m_Gun.transform.localPosition = Vector3.zero;
        m_Gun.transform.localRotation = Quaternion.identity;
        m_Gun.enabled = true;
        m_Gun.m_IsAllowToShoot = true;
        m_Gun.RestartShoot();
    }
}
