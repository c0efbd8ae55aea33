/*
 * Two-tab level menu: tab 0 is the simple world and tab 1 the quest world. The quest tab stays
 * locked until the player owns acssessQuest stars or pays the shortfall in gold stars. The child
 * objects are the tabs in order. Selecting one raises it by activeShift, recolours it, shows its
 * Tab's scroll, hides the others and sets GameController.curWorld. A locked quest tab opens a
 * dialog whose Yes runs OnUseGoldStars, which either unlocks the tab or offers the shop.
 */
using UnityEngine;
using UnityEngine.UI;

public class TabPanel : MonoBehaviour
{
	public float activeShift;
	public Color tabActive = Color.white;
	public Color tabNotactive = Color.gray;
	public ScrollMenu simpleScrollMenu;
	public ScrollMenu questScrollMenu;
	GameObject[] tabs = null;

	float startPositionY;

	public int acssessQuest = 50;

	// Use this for initialization
	void Start()
	{
		tabs = new GameObject[transform.childCount];

		if(tabs != null)
		{
			for(int i=0; i<this.tabs.Length; i++)
			{
				tabs [i] = transform.GetChild(i).gameObject;
			}
			// Baseline y for every tab, taken from the first child, so the panel needs at least
			// one child.
			startPositionY = tabs[0].GetComponent<RectTransform>().position.y;
		}

		if(GameController.curWorld == LevelsWorlds.sQuest)
		{
			OnTabClick(1);
			return;
		}
		OnTabClick(0);
	}

	public void OnUseGoldStars()
	{

		if(PlayerData.AllPlayerStarsCount() + PlayerData.goldStars >= acssessQuest)
		{
			PurchaseUI.instance.Disable();

			// Only the shortfall is spent. With acssessQuest 50, 42 own stars and 10 gold, 8 gold
			// is taken and 2 are left. If the player already owns enough stars, add is not
			// positive and nothing is spent.
			int add = acssessQuest - PlayerData.AllPlayerStarsCount();
			if(add > 0 && add <= PlayerData.goldStars)
			{
				PlayerData.goldStars -= add;
			}
			PlayerData.isSQuestLock = false;
			OnTabClick(1);
			return;
		}

		else
		{
			PurchaseUI.instance.ShowDialog(BuildAskBuyStarsMessage(), 
			                               Localizator.instance.GetText("Ok"),
			                               Localizator.instance.GetText("Buy"), 
			                               ()=>{
				PurchaseUI.instance.OpenShop();
			});
			return;
		}
	}

	string BuildAskBuyStarsMessage()
	{
		string msg = Localizator.instance.GetText("Your do not have enought");
		int countOf = acssessQuest;
		// &1 is the gold owned and &2 the stars still missing.
		int current = countOf-PlayerData.AllPlayerStarsCount();
		msg =  msg.Replace("&1", PlayerData.goldStars.ToString());
		msg = msg.Replace("&2", current.ToString());
		return msg;
	}
	string BuildErrorStarsMessage()
	{
		int countOf = acssessQuest;
		int current = countOf-PlayerData.AllPlayerStarsCount();
		string msg = Localizator.instance.GetText("Your should have at least");
		msg = msg.Replace("&1", countOf.ToString());
		msg = msg.Replace("&2", current.ToString());

		return msg;
	}

	void ShowAccessDialog()
	{
		PurchaseUI.instance.ShowDialog(BuildErrorStarsMessage(), Localizator.instance.GetText("No"), Localizator.instance.GetText("Yes"), OnUseGoldStars);
	}

	public void OnTabClick(int number)
	{
		// The access dialog appears only while the quest tab is still locked and the stars owned
		// fall short.
		if(number == 1 && PlayerData.AllPlayerStarsCount() < acssessQuest && PlayerData.isSQuestLock)
		{
			ShowAccessDialog();
			return;
		}

		if(tabs != null)
		{
			for(int i =0; i < tabs.Length; i++)
			{
				RectTransform parentTransform = tabs[i].GetComponent<RectTransform>();
				if(i == number)
				{
					tabs[i].GetComponent<Image>().color = tabActive;
					parentTransform.position = new Vector3(parentTransform.position.x, startPositionY + activeShift, parentTransform.position.z);
					tabs[i].GetComponent<Tab>().scroll.SetActive(true);
				}
				else
				{
					parentTransform.position 	= new Vector3(parentTransform.position.x, startPositionY, parentTransform.position.z);
					tabs[i].GetComponent<Image>().color = tabNotactive;

					tabs[i].GetComponent<Tab>().scroll.SetActive(false);
				}
			}
			// Making the selected tab the last sibling draws it above the others; number must be a
			// valid child index.
			tabs[number].transform.SetSiblingIndex(tabs.Length -1);
		}

		if(number == 0)
		{
			GameController.curWorld = LevelsWorlds.simple;
			simpleScrollMenu.ShowLastOpenedLevel();
		}
		else
			if(number == 1)
		{
			GameController.curWorld = LevelsWorlds.sQuest;
			questScrollMenu.UpdateButtons(0);
		}
	}
}
