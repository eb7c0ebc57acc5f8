using UnityEngine;
using System.Collections;

public class DragAndDrop : BaseScript
{
  private bool m_IsDragging;
  public Transform m_OldParent;
  private Collider2D m_BestAnchor;
  private Vector2 m_FirstPosition;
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
    if ((bool) ((Object) ((Component) this.transform.parent).GetComponent<Anchor>()))
      this.transform.localScale = this.transform.localScale * (1f / (((Component) Player.Instance).transform.localScale.x * 0.666666686534882f));
  }

  protected override void Destroy()
  {
    base.Destroy();
    InputManager.Instance.RemoveListener((BaseScript) this);
  }

  public override void OnEventBegin(ActionEvent action)
  {
    base.OnEventBegin(action);
    if (!Warehouse.Instance.m_WarehouseActivated || action.Action != InputManager.Action.MOUSE_LEFT)
      return;
    Collider2D[] collider2DArray = Physics2D.OverlapPointAll((Vector2) action.Position, 1 << LayerMask.NameToLayer("Gun"));
    float num = float.MaxValue;
    Collider2D colladerTouch = (Collider2D) null;
    foreach (Collider2D collider2D in collider2DArray)
    {
      float magnitude = (action.Position - (Vector2) ((Component) collider2D).transform.position).magnitude;
      if ((double) magnitude < (double) num)
      {
        num = magnitude;
        colladerTouch = collider2D;
      }
    }
    if ((Object) colladerTouch == (Object) null || !((Object) this.collider2D == (Object) colladerTouch) || !this.collider2D.OverlapPoint(action.Position))
      return;
    this.m_IsDragging = true;
    this.m_OldParent = this.transform.parent;
    if (((Behaviour) Inventory.Instance).enabled)
      this.transform.parent = (Transform) null;
    action.Invalidate();
    if ((Object) this.m_OldParent != (Object) null && (bool) ((Object) ((Component) this.m_OldParent).GetComponent<Anchor>()))
      ((Component) this.m_OldParent).GetComponent<Anchor>().m_IsAvailable = true;
    this.m_FirstPosition = action.Position;
    this.m_IsMoveTooFarToClick = false;
  }

  public override void OnEventUpdate(ActionEvent action)
  {
    base.OnEventUpdate(action);
    if (!this.m_IsDragging)
      return;
    action.Invalidate();
    this.transform.position = (Vector3) action.Position;
    Collider2D[] collider2DArray = Physics2D.OverlapPointAll((Vector2) action.Position, 1 << LayerMask.NameToLayer("Anchor"));
    float num = float.MaxValue;
    this.m_BestAnchor = (Collider2D) null;
    foreach (Collider2D collider in collider2DArray)
    {
      if (((Component) collider).GetComponent<Anchor>().m_IsAvailable)
      {
        float magnitude = (action.Position - (Vector2) ((Component) collider).transform.position).magnitude;
        if ((double) magnitude < (double) num)
        {
          num = magnitude;
          this.m_BestAnchor = collider;
        }
      }
    }
    if ((Object) this.m_BestAnchor != (Object) null)
    {
      if (!((Behaviour) ((Component) this.m_BestAnchor).GetComponent<Anchor>()).enabled)
        this.m_BestAnchor = (Collider2D) null;
      else
        this.transform.position = ((Component) this.m_BestAnchor).transform.position;
    }
    if ((Object) this.m_BestAnchor == (Object) null && ((Behaviour) Inventory.Instance).enabled)
    {
      this.transform.parent = (Transform) null;
      Inventory.Instance.AddGun(this.gameObject);
    }
    if ((double) (action.Position - this.m_FirstPosition).magnitude <= 0.5)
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
    if ((Object) this.m_BestAnchor == (Object) null)
    {
      if (((Behaviour) Inventory.Instance).enabled)
      {
        this.transform.parent = (Transform) null;
        Inventory.Instance.AddGun(this.gameObject);
        Saver.SaveSpaceship();
        if ((bool) ((Object) this.m_OldParent) && (bool) ((Object) ((Component) this.m_OldParent).GetComponent<Anchor>()))
          GoogleUniversalAnalytics.Instance.sendEventHit("Warehouse", "DragAndDropAnchorToInventory", this.GetComponent<Gun>().m_NameGun, -1);
        else
          GoogleUniversalAnalytics.Instance.sendEventHit("Warehouse", "DragAndDropInventoryToInventory", this.GetComponent<Gun>().m_NameGun, -1);
      }
    }
    else
    {
      this.transform.parent = ((Component) this.m_BestAnchor).transform;
      this.GetComponent<Gun>().m_IsAllyGun = true;
      ((Component) this.m_BestAnchor).GetComponent<Anchor>().m_IsAvailable = false;
      if (((Behaviour) Inventory.Instance).enabled)
      {
        Inventory.Instance.Guns.Remove(this.gameObject);
        this.StartCoroutine(this.TutoUpgradeGun());
        GoogleUniversalAnalytics.Instance.sendEventHit("Warehouse", "DragAndDropInventoryToAnchor", this.GetComponent<Gun>().m_NameGun, -1);
      }
      else
        GoogleUniversalAnalytics.Instance.sendEventHit("Warehouse", "DragAndDropAnchorToAnchor", this.GetComponent<Gun>().m_NameGun, -1);
      Saver.SaveAll();
      SoundManager.PlaySound("Sounds/equip", 1f);
    }
    if ((Object) this.m_OldParent == (Object) this.transform.parent && !this.m_IsMoveTooFarToClick && ((double) (action.Position - this.m_FirstPosition).magnitude < 0.5 && !(bool) ((Object) PopupGUI.Instance)))
    {
      if ((bool) ((Object) DragAndDrop.m_TutoArrow))
        Object.Destroy((Object) DragAndDrop.m_TutoArrow);
      this.transform.parent = ((Component) UpgradeShootTest.Instance).transform;
      this.GetComponent<Gun>().m_IsAllyGun = true;
      ((Behaviour) this.GetComponent<Gun>()).enabled = true;
      UpgradeShootTest.Instance.m_IsUpgrade = true;
      Warehouse.Instance.Deactivate();
      ((Component) this).gameObject.SetActive(true);
      UpgradeShootTest.Instance.Activate();
    }
    this.m_BestAnchor = (Collider2D) null;
    this.m_IsDragging = false;
  }

  private IEnumerator TutoUpgradeGun()
  {
    if (PlayerPrefs.GetInt("TutoUpgradeGun") != 1)
    {
      yield return (object) new WaitForSeconds(1f);
      if (!(bool) ((Object) BuyGunGUI.Instance) && (!(bool) ((Object) UpgradeShipGUI.Instance) || !((Behaviour) UpgradeShipGUI.Instance).enabled) && !(bool) ((Object) UpgradeGunGUI.Instance))
      {
        if ((bool) ((Object) Inventory.Instance.m_TutoArrow))
          Object.Destroy((Object) Inventory.Instance.m_TutoArrow);
        DragAndDrop.m_TutoArrow = Object.Instantiate((Object) Resources.Load<GameObject>("Prefabs/GUI/TutoArrowGunUpgrade")) as GameObject;
        DragAndDrop.m_TutoArrow.SetActive(true);
        PlayerPrefs.SetInt("TutoUpgradeGun", 1);
        PlayerPrefs.Save();
      }
    }
  }
}
