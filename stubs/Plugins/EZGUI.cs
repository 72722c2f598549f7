// Stand-in for the EZ GUI plug-in: SpriteText, PackedSprite, UIButton (a tap invokes
// scriptWithMethodToInvoke.methodToInvoke), UIBtnChangePanel, UIListItem, UIScrollList, UIPanel
// and UIPanelManager. Only the members that the game and the host call.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class SpriteText : MonoBehaviour
{
	public string text = string.Empty;
	public Color color = Color.white;
	public float characterSize = 1;

	public string Text { get { return text; } set { text = value; } }
	public void SetColor(Color c) { color = c; }
	public void SetCharacterSize(float size) { characterSize = size; }

	// Width of the longest line, each character half its size wide.
	public float GetWidth(string s)
	{
		return s.Split('\n').Max(line => line.Length) * characterSize * 0.5f;
	}
}

public class PackedSprite : MonoBehaviour
{
	public Color color = Color.white;
	public void SetColor(Color c) { color = c; }
}

public class UIButton : MonoBehaviour
{
	public MonoBehaviour scriptWithMethodToInvoke;
	public string methodToInvoke = string.Empty;
	public Color color = Color.white;

	public void SetColor(Color c) { color = c; }

	/// <summary>What a tap on the button does (host-facing).</summary>
	public virtual void Tap()
	{
		if (scriptWithMethodToInvoke && !string.IsNullOrEmpty(methodToInvoke))
			scriptWithMethodToInvoke.Invoke(methodToInvoke, 0);
	}
}

public class UIBtnChangePanel : UIButton
{
	public UIPanelManager panelManager;
	public string changeTo;

	public override void Tap()
	{
		panelManager.BringIn(changeTo, UIPanelManager.MENU_DIRECTION.Backwards);
		base.Tap();
	}
}

public class UIListItem : UIButton
{
	public object Data;
	public SpriteText spriteText;
	public UIScrollList list;

	public string Text { get { return spriteText.Text; } set { spriteText.Text = value; } }

	public override void Tap()
	{
		list.SelectedItem = this;
		base.Tap();
	}
}

public class UIScrollList : MonoBehaviour
{
	public Vector2 viewableArea;
	public float itemSpacing = 1;
	public UIListItem SelectedItem;
	List<UIListItem> items = new List<UIListItem>();
	float scrollPosition;

	public int Count { get { return items.Count; } }
	public float ScrollPosition { get { return scrollPosition; } }

	public void ClearList(bool destroy)
	{
		if (destroy) foreach (UIListItem item in items) Destroy(item.gameObject);
		items.Clear();
		scrollPosition = 0;
	}

	public UIListItem CreateItem(GameObject prefab, string text)
	{
		UIListItem item = ((GameObject)Instantiate(prefab)).GetComponent<UIListItem>();
		item.transform.parent = transform;
		item.transform.localPosition = new Vector3(items.Count * itemSpacing, 0, 0);
		item.Text = text;
		item.list = this;
		items.Add(item);
		ShowViewableItems();
		return item;
	}

	public void ScrollListTo(float position)
	{
		scrollPosition = position;
		ShowViewableItems();
	}

	// Only the items inside the viewable area are shown.
	void ShowViewableItems()
	{
		int viewable = Mathf.Max(1, (int)(viewableArea.x / itemSpacing));
		int first = (int)(scrollPosition * Mathf.Max(0, items.Count - viewable) + 0.5f);
		for (int i = 0; i < items.Count; i++) items[i].gameObject.SetActive(i >= first && i < first + viewable);
	}
}

public class UIPanel : MonoBehaviour { }

public class UIPanelManager : MonoBehaviour
{
	public enum MENU_DIRECTION { Auto, Forwards, Backwards, None }

	public UIPanel CurrentPanel;

	// One panel at a time: the one brought in is shown, the others are dismissed.
	public void BringIn(string panelName, MENU_DIRECTION direction)
	{
		foreach (UIPanel panel in GetComponentsInChildren<UIPanel>(true))
		{
			panel.gameObject.SetActive(panel.name == panelName);
			if (panel.name == panelName) CurrentPanel = panel;
		}
	}
}
