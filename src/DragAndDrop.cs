/*
 * Lets the player drag a gun in the warehouse between ship anchors and the inventory. Each gun
 * registers with InputManager. On press, only the gun nearest the pointer among the overlapping
 * Gun-layer colliders starts dragging. While dragging, it follows the pointer and snaps to the
 * nearest free, enabled anchor. On release, it is parented to that anchor or given to the
 * inventory, then saved and reported to analytics. A release that ends where it began, with no
 * real movement, is treated as a click and opens the upgrade test. The static m_TutoArrow is
 * shared by every gun.
 */
using UnityEngine;
using System.Collections;

public class DragAndDrop : BaseScript
{
  private bool m_IsDragging;
  public Transform m_OldParent;
  private Collider2D m_BestAnchor;
  private Vector2 m_FirstPosition;
  /// <summary>
  /// Set once the pointer moves more than 0.5 world units from the press point. It stays set even
  /// if the pointer comes back.
  /// </summary>
  private bool m_IsMoveTooFarToClick;

  public static GameObject m_TutoArrow;

  public bool IsDragging
  {
    get
    {
      return this.m_IsDragging;
    }
    set
    {
      this.m_IsDragging = value;
    }
  }

  protected override void Init()
  {
    base.Init();
    InputManager.Instance.AddListener(this, InputManager.Priority.DRAG_AND_DROP);
    // For a gun mounted on an anchor, the scale is divided by the player's x scale times 2/3. A
    // player scale of 1.5 leaves it unchanged, while a scale of 3 halves it.
    if (this.transform.parent.GetComponent<Anchor>())
      this.transform.localScale = this.transform.localScale * (1f / (Player.Instance.transform.localScale.x * 0.6666667f));
  }

  protected override void Destroy()
  {
    base.Destroy();
    InputManager.Instance.RemoveListener(this);
  }

  public override void OnEventBegin(ActionEvent action)
  {
    base.OnEventBegin(action);
    if (!Warehouse.Instance.m_WarehouseActivated || action.Action != InputManager.Action.MOUSE_LEFT)
      return;
    // Picks the Gun-layer collider whose transform is closest to the pointer. This lets each
    // overlapping gun tell whether it is the one chosen.
    Collider2D[] collider2DArray = Physics2D.OverlapPointAll(action.Position, 1 << LayerMask.NameToLayer("Gun"));
    float bestDistance = float.MaxValue;
    Collider2D colladerTouch = null;
    foreach (Collider2D collider2D in collider2DArray)
    {
      float magnitude = (action.Position - (Vector2) collider2D.transform.position).magnitude;
      if (magnitude < bestDistance)
      {
        bestDistance = magnitude;
        colladerTouch = collider2D;
      }
    }
    // A gun only starts dragging if it is the nearest one and its own collider actually contains
    // the point. When guns overlap, just one of them reacts.
    if (colladerTouch == null || this.collider2D != colladerTouch || !this.collider2D.OverlapPoint(action.Position))
      return;
    this.m_IsDragging = true;
    this.m_OldParent = this.transform.parent;
    // Guns are detached from their parent only while the inventory is enabled. Otherwise they keep
    // their parent during the drag.
    if (Inventory.Instance.enabled)
      this.transform.parent = null;
    action.Invalidate();
    // The anchor the gun leaves is marked free straight away, so the gun can be dropped back on it
    // or another gun can take it.
    if (this.m_OldParent != null && this.m_OldParent.GetComponent<Anchor>())
      this.m_OldParent.GetComponent<Anchor>().m_IsAvailable = true;
    this.m_FirstPosition = action.Position;
    this.m_IsMoveTooFarToClick = false;
  }

  public override void OnEventUpdate(ActionEvent action)
  {
    base.OnEventUpdate(action);
    if (!this.m_IsDragging)
      return;
    action.Invalidate();
    this.transform.position = action.Position;
    // Each frame, the gun searches the Anchor-layer colliders under the pointer, skips those
    // already taken, and keeps the nearest one. It then snaps its position onto that anchor.
    Collider2D[] collider2DArray = Physics2D.OverlapPointAll(action.Position, 1 << LayerMask.NameToLayer("Anchor"));
    float bestDistance = float.MaxValue;
    this.m_BestAnchor = null;
    foreach (Collider2D collider in collider2DArray)
    {
      if (collider.GetComponent<Anchor>().m_IsAvailable)
      {
        float magnitude = (action.Position - (Vector2) collider.transform.position).magnitude;
        if (magnitude < bestDistance)
        {
          bestDistance = magnitude;
          this.m_BestAnchor = collider;
        }
      }
    }
    if (this.m_BestAnchor != null)
    {
      // An anchor that is free but whose Anchor component is disabled is discarded, so the gun
      // behaves as if no anchor were there.
      if (!this.m_BestAnchor.GetComponent<Anchor>().enabled)
        this.m_BestAnchor = null;
      else
        this.transform.position = this.m_BestAnchor.transform.position;
    }
    // While the gun is over no usable anchor, it is handed to the inventory on every update.
    if (this.m_BestAnchor == null && Inventory.Instance.enabled)
    {
      this.transform.parent = null;
      Inventory.Instance.AddGun(this.gameObject);
    }
    if ((action.Position - this.m_FirstPosition).magnitude <= 0.5f)
      return;
    this.m_IsMoveTooFarToClick = true;
  }

  public override void OnEventEnd(ActionEvent action)
  {
    base.OnEventEnd(action);
    if (!this.m_IsDragging)
      return;
    action.Invalidate();
    this.m_IsDragging = false;
    // A drop with no anchor only does something when the inventory is enabled. The analytics label
    // then records whether the gun came from an anchor or from the inventory.
    if (this.m_BestAnchor == null)
    {
      if (Inventory.Instance.enabled)
      {
        this.transform.parent = null;
        Inventory.Instance.AddGun(this.gameObject);
        Saver.SaveSpaceship();
        if (this.m_OldParent && this.m_OldParent.GetComponent<Anchor>())
          GoogleUniversalAnalytics.Instance.sendEventHit("Warehouse", "DragAndDropAnchorToInventory", this.GetComponent<Gun>().m_NameGun, -1);
        else
          GoogleUniversalAnalytics.Instance.sendEventHit("Warehouse", "DragAndDropInventoryToInventory", this.GetComponent<Gun>().m_NameGun, -1);
      }
    }
    else
    {
      // Dropping on an anchor mounts the gun as an ally gun and marks the anchor as taken, so
      // other guns skip it.
      this.transform.parent = this.m_BestAnchor.transform;
      this.GetComponent<Gun>().m_IsAllyGun = true;
      this.m_BestAnchor.GetComponent<Anchor>().m_IsAvailable = false;
      if (Inventory.Instance.enabled)
      {
        // Taking the gun from the inventory removes it from Inventory.Guns and may start the
        // one-time upgrade tutorial.
        Inventory.Instance.Guns.Remove(this.gameObject);
        this.StartCoroutine(this.TutoUpgradeGun());
        GoogleUniversalAnalytics.Instance.sendEventHit("Warehouse", "DragAndDropInventoryToAnchor", this.GetComponent<Gun>().m_NameGun, -1);
      }
      else
        GoogleUniversalAnalytics.Instance.sendEventHit("Warehouse", "DragAndDropAnchorToAnchor", this.GetComponent<Gun>().m_NameGun, -1);
      Saver.SaveAll();
      SoundManager.PlaySound("Sounds/equip", 1f);
    }
    // A click needs all of these: the parent is unchanged, the pointer never moved past 0.5 units,
    // it ended within 0.5 units of the press point, and no popup is open. A click moves the gun
    // under UpgradeShootTest, enables it, switches the warehouse off and starts the upgrade test.
    if (this.m_OldParent == this.transform.parent && !this.m_IsMoveTooFarToClick && (action.Position - this.m_FirstPosition).magnitude < 0.5f && !PopupGUI.Instance)
    {
      if (DragAndDrop.m_TutoArrow)
        Object.Destroy(DragAndDrop.m_TutoArrow);
      this.transform.parent = UpgradeShootTest.Instance.transform;
      this.GetComponent<Gun>().m_IsAllyGun = true;
      this.GetComponent<Gun>().enabled = true;
      UpgradeShootTest.Instance.m_IsUpgrade = true;
      Warehouse.Instance.Deactivate();
      this.gameObject.SetActive(true);
      UpgradeShootTest.Instance.Activate();
    }
    this.m_BestAnchor = null;
    this.m_IsDragging = false;
  }

  /// <summary>
  /// Shows the upgrade-gun arrow at most once, tracked by the TutoUpgradeGun key in PlayerPrefs.
  /// After one second, the arrow appears only if no buy or upgrade window is open. Otherwise the
  /// flag stays unset, so a later drop can try again.
  /// </summary>
  private IEnumerator TutoUpgradeGun()
  {
    if (PlayerPrefs.GetInt("TutoUpgradeGun") != 1)
    {
      yield return new WaitForSeconds(1f);
      if (!BuyGunGUI.Instance && (!UpgradeShipGUI.Instance || !UpgradeShipGUI.Instance.enabled) && !UpgradeGunGUI.Instance)
      {
        // Removes the inventory's own tutorial arrow so that only the upgrade arrow is shown.
        if (Inventory.Instance.m_TutoArrow)
          Object.Destroy(Inventory.Instance.m_TutoArrow);
        DragAndDrop.m_TutoArrow = Object.Instantiate(Resources.Load<GameObject>("Prefabs/GUI/TutoArrowGunUpgrade")) as GameObject;
        DragAndDrop.m_TutoArrow.SetActive(true);
        PlayerPrefs.SetInt("TutoUpgradeGun", 1);
        PlayerPrefs.Save();
      }
    }
  }
}
