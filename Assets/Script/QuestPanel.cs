using UnityEngine;
using System.Collections.Generic;


/// <summary>
/// Lists the current daily quests, one QuestPanelItem row each; a claimed row asks for a rebuild,
/// which destroys every row and lists the quests anew.
/// </summary>
public class QuestPanel : BasePanel
{
	public GameObject QuestItem; // the row prefab (QuestPanelItem)
	[SerializeField]private Transform Content;
	List<GameObject> ItemList = new List<GameObject>();

	void Start()
	{
		MakePanel();
	}

	void MakePanel()
	{
		foreach (var quest in AppFacade.Instance.GetEventQuestManager().GetCurrentDailyQuest())
		{
			var newItem = Instantiate(QuestItem);
			newItem.transform.SetParent(Content, false);
			newItem.GetComponent<QuestPanelItem>().SetInfo(quest, Rebuild);
			ItemList.Add(newItem);
		}
	}

	void Rebuild()
	{
		foreach (GameObject item in ItemList)
		{
			Destroy(item);
		}
		ItemList.Clear();
		MakePanel();
	}
}
