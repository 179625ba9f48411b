/*
 * One pooled level entry in a popup. Init shows the name and keeps the level id and owning popup,
 * and a click restarts that level through LevelManager and then hides the popup.
 */
using UnityEngine;

public class Panel_Level : AbstractPoolObject {
	public SpriteText m_Text = null;
	public StyleSheet m_StyleSheet = null;
	
	private string m_Text_Name;

    private int m_Id;
    private LevelPopup m_Owner;
	
	public string TextName
	{
		get
		{
			return m_Text_Name;
		}
	}
	
	protected override void OnDestroy()
	{
		base.OnDestroy();
		m_Text = null;
		m_StyleSheet = null;
	}
	
    public void Init(string name, int _id, Camera cameraToSet, LevelPopup owner)
	{
        m_Text.Text = name;
        m_Text_Name = name;
        m_Id = _id;
        m_Owner = owner;

		//Set the root tile of this style sheet and all child drawers to use the new camera
		m_StyleSheet.SetCameraRecursivly(cameraToSet);
    }

    public override void OnPool()
    {
    }

    public override void OnUnpool()
    {
    }

    /// <summary>
    /// Depends on Init having run first; before that, m_Owner is null and m_Id is 0.
    /// </summary>
    public void Button_Go_OnClick()
    {
        LevelManager.Instance.Restart(m_Id);
        m_Owner.HidePopup();
    }
}
