/*
 * Drives the result panel shown after a won exploration or stage. It awards experience and fills a
 * row of shuffle boxes with rolled resource rewards. It also counts how many boxes the player may
 * open and offers rewarded ads for two extra boxes or a timed gift item. Awake sets hell mode and
 * serum skipping, runs InitData (which loads this map's reward table) and checks the gift timer to
 * choose the visible reward panel; Start then runs StartAnim, which slides the panel in and fills
 * the boxes, first with fixed sticky rows and then with weighted rolls. ClickBox and RewardAd
 * change countItem and totalCountItem, and UpdateInfo switches to the end panel once every allowed
 * box is opened. Ad buttons go through CheckWifi, which reports back by SendMessage to
 * CheckWifi_Success or CheckWifi_Fail, with _indexWifi and bSendGiftItem remembering which ad was
 * requested.
 */
using System.Collections;
using System.Collections.Generic;
using System;

using UnityEngine;
using UnityEngine.UI;

using DG.Tweening;
using TMPro;

using System.Linq;

using UnityEngine.Networking;

public class PanelSearchVictory : MonoBehaviour 
{
	/// <summary>
	/// Labels for gained experience, boxes opened and boxes allowed; the _Gift pair mirrors the
	/// counts on the gift panel, and the bullet label shows World.countBullet.
	/// </summary>
	public TextMeshProUGUI textExp;
	public TextMeshProUGUI textCount;
	public TextMeshProUGUI textTotalCount;

	public TextMeshProUGUI textCount_Gift;
	public TextMeshProUGUI textTotalCount_Gift;

	public TextMeshProUGUI textTotalCount_Bullet;

	public GameObject		objRewardInfo;
	public GameObject		objRewardInfoGift;
	public GameObject		objRewardInfoEnd;

	public GameObject		objButtonHome;
	public GameObject		objButtonAd;
	public GameObject		objButtonAd_Gift;
	public GameObject		objButtonAd_GiftItem;


	public CtrSuffleBox ctrSuffleBox;

	/// <summary>
	/// Set in Awake when World.countSerum is above 5; SetItemLoop then rerolls any draw of item id
	/// 107.
	/// </summary>
	private bool	bSkipSerum;
	/// <summary>
	/// True only in search mode on the map whose id equals MgrData.mapIdBoss; selects the hell
	/// tables in GetRewardListItem and the hell sticky table in StartAnim.
	/// </summary>
	private bool	bHellMode;
	/// <summary>
	/// countItem is the number of boxes opened so far; totalCountItem is the number allowed (1 in
	/// stage mode, 3 in search mode, plus 2 per extra-box ad).
	/// </summary>
	private int		countItem;
	private int		totalCountItem;
	private int		exp;


	public GameObject textVictory;

	public GameObject[] rewardNormalObject;
	public GameObject[] rewardGiftObject;

	public GameObject fxFirstBoom;
	public GameObject fxLastBoom;

	/// <summary>
	/// Decided in Awake from the gift timer; selects which of the two reward info panels and object
	/// sets are shown and animated.
	/// </summary>
	public bool isRewardInfoGift;

	/// <summary>
	/// Blocks a second ad tap while a connection check or ad is pending; cleared when the check
	/// fails or when RewardAd runs.
	/// </summary>
	public bool bLockBox;



	/// <summary>
	/// Time at which the next gift offer becomes available, persisted in PlayerPrefs as a
	/// DateTime.ToBinary string.
	/// </summary>
	public DateTime startTime_gift;



	public GameObject rewardObjects;


	/// <summary>
	/// Remembers which ad was started, so RewardAd grants the gift item when true or two extra
	/// boxes when false.
	/// </summary>
	private bool			bSendGiftItem;
	public Image			imgGiftItem;
	public Sprite[]			spriteGifts;
	public TextMeshProUGUI	textGiftItemName;
	/// <summary>
	/// Index 0 to 5 into spriteGifts and into the gift branches of SetGiftItem and GetGiftItem.
	/// </summary>
	private int				indexGiftItem;


	public LoadingProgress loading;

	/// <summary>
	/// 1 for the extra-box ad, 2 for the gift-item ad; read by CheckWifi_Success and CheckWifi_Fail
	/// after the asynchronous check.
	/// </summary>
	private int _indexWifi;


	/// <summary>
	/// listItemData holds this map's weighted reward rows from GetRewardListItem; listSeletedItem
	/// holds the items placed in boxes so far, and its Count is the next free box index.
	/// </summary>
	private List<MapRewardItemData> listItemData = new List<MapRewardItemData>();
	private List<MapRewardItemData> listSeletedItem = new List<MapRewardItemData>();


	private void Awake()
	{
		// Hell mode must be decided before InitData, because InitData calls GetRewardListItem,
		// which picks hell or normal tables from bHellMode.
		if(Singleton<World>.Instance.battleType==BattleMode_Type.SearchMode)
		{
			if(Singleton<MgrData>.Instance.mapIdBoss==Singleton<World>.Instance.mapID)
			{
				bHellMode = true;
			}
		}

		if(Singleton<World>.Instance.countSerum>5)
		{
			bSkipSerum = true;
		}

		InitData();


		// Shifts the banner 700 units left at once; StartAnim moves it 700 right again so it
		// slides back into its layout position.
		textVictory.transform.DOLocalMoveX(-700, 0).SetRelative();

		isRewardInfoGift = false;

		// Gift offers start only once the tutorial index reaches 21. A stored time is compared
		// with now: span <= 0 means the seven-minute wait is over, so the gift is shown and a new
		// wait begins. With no stored time the gift is shown at once; while a wait is still
		// running, isRewardInfoGift stays false.
		if(Singleton<MgrTutorial>.Instance.indexTutorial>=21)
		{
			string startString = PlayerPrefs.GetString("startTime_gift", "empty");

			if (startString != "empty")
			{
				startTime_gift = DateTime.FromBinary(Convert.ToInt64(startString));
				TimeSpan span = startTime_gift.Subtract(DateTime.Now);

				if (span.TotalSeconds <= 0)
				{
					isRewardInfoGift = true;

					StartTimeGift();
				}
			}
			else
			{
				isRewardInfoGift = true;

				StartTimeGift();
			}
		}

		if(isRewardInfoGift)
		{
			// Only the set that will be shown is moved off-screen, matching the set StartAnim
			// slides back in.
			for(int i=0; i<rewardGiftObject.Length; i++)
			{
				rewardGiftObject[i].transform.DOLocalMoveX(-700, 0).SetRelative();
			}

			objRewardInfo.SetActive(false);
			objRewardInfoGift.SetActive(true);
		}
		else
		{
			for(int i=0; i<rewardNormalObject.Length; i++)
			{
				rewardNormalObject[i].transform.DOLocalMoveX(-700, 0).SetRelative();
			}

			objRewardInfo.SetActive(true);
			objRewardInfoGift.SetActive(false);
		}
	}

	private void Start()
	{
		StartCoroutine(StartAnim());

		Singleton<SoundManager>.Instance.PlayBGM("bgm_play_explore_result");

		if(isRewardInfoGift)
		{
			// Rolls the offered gift item and sets its icon and label; done only when the gift
			// panel is visible.
			SetGiftItem();
		}
	}


	public void StartTimeGift()
    {
		// Persisted so the wait survives leaving the scene; Awake reads it back with FromBinary.
		startTime_gift = System.DateTime.Now.AddMinutes(7);
		
		PlayerPrefs.SetString("startTime_gift", startTime_gift.ToBinary().ToString());

	}


	private IEnumerator StartAnim()
	{
		// Slides the banner in over 0.15 s and turns on the burst effect when it lands.
		textVictory.transform.DOLocalMoveX(700, 0.15f).SetEase(Ease.OutCubic).SetRelative().OnComplete(() =>
		{
			fxLastBoom.SetActive(true);
		});

		yield return new WaitForSeconds(0.2f);



		// Each reward row starts 0.05 s after the previous one, giving a staggered slide-in.
		if(isRewardInfoGift)
		{
			for(int i=0; i<rewardGiftObject.Length; i++)
			{
				rewardGiftObject[i].transform.DOLocalMoveX(700, 0.15f).SetEase(Ease.OutCubic).SetRelative();

				yield return new WaitForSeconds(0.05f);
			}
		}
		else
		{
			for(int i=0; i<rewardNormalObject.Length; i++)
			{
				rewardNormalObject[i].transform.DOLocalMoveX(700, 0.15f).SetEase(Ease.OutCubic).SetRelative();

				yield return new WaitForSeconds(0.05f);
			}
		}


		yield return new WaitForSeconds(1f);


		rewardObjects.SetActive(true);



		// Tutorial indexes 5, 10, 15 and 20 fill every box with one fixed item id instead of
		// rolling.
		if(Singleton<MgrTutorial>.Instance.indexTutorial==5)
		{
			for(int i=0; i<Constants.COUNT_MAP_REWARDITEM; i++)
			{
				// FindMapRewardItemDataById returns the same list entry for every box, so
				// _data.count ends up holding the last roll while each box receives its own roll
				// through SettingItem. Integer Random.Range excludes its upper bound, so counts
				// here run from count_min to count_max - 1.
				MapRewardItemData _data = FindMapRewardItemDataById(103);

				_data.count = UnityEngine.Random.Range(_data.count_min, _data.count_max);

				string localText = I2.Loc.ScriptLocalization.Get(_data.item_name) + " x" + _data.count.ToString();
				ctrSuffleBox.itemBox[i].SettingItem(_data.item_id, localText, _data.count);

				listSeletedItem.Add(_data);
			}
		}
		else if(Singleton<MgrTutorial>.Instance.indexTutorial==10)
		{
			for(int i=0; i<Constants.COUNT_MAP_REWARDITEM; i++)
			{
				MapRewardItemData _data = FindMapRewardItemDataById(102);

				_data.count = UnityEngine.Random.Range(_data.count_min, _data.count_max);

				string localText = I2.Loc.ScriptLocalization.Get(_data.item_name) + " x" + _data.count.ToString();
				ctrSuffleBox.itemBox[i].SettingItem(_data.item_id, localText, _data.count);

				listSeletedItem.Add(_data);
			}
		}
		else if(Singleton<MgrTutorial>.Instance.indexTutorial==15)
		{
			for(int i=0; i<Constants.COUNT_MAP_REWARDITEM; i++)
			{
				MapRewardItemData _data = FindMapRewardItemDataById(103);

				_data.count = UnityEngine.Random.Range(_data.count_min, _data.count_max);

				string localText = I2.Loc.ScriptLocalization.Get(_data.item_name) + " x" + _data.count.ToString();
				ctrSuffleBox.itemBox[i].SettingItem(_data.item_id, localText, _data.count);

				listSeletedItem.Add(_data);
			}
		}

		else if(Singleton<MgrTutorial>.Instance.indexTutorial==20)
		{
			for(int i=0; i<Constants.COUNT_MAP_REWARDITEM; i++)
			{
				MapRewardItemData _data = FindMapRewardItemDataById(104);

				_data.count = UnityEngine.Random.Range(_data.count_min, _data.count_max);

				string localText = I2.Loc.ScriptLocalization.Get(_data.item_name) + " x" + _data.count.ToString();
				ctrSuffleBox.itemBox[i].SettingItem(_data.item_id, localText, _data.count);

				listSeletedItem.Add(_data);
			}
		}
		else
		{
			// Outside these tutorial steps, sticky rows for this map fill the first boxes, then
			// SetItemLoop rolls the rest.
			if(!bHellMode)
			{
				SetItemStickyReward();
			}
			else
			{
				SetItemStickyReward_Hell();
			}

			SetItemLoop();
		}
	}

	public void InitData()
	{
		GetRewardListItem();


		countItem = 0;
		// Stage mode copies the kill count from MgrData into World and allows one box; search mode
		// allows three. Other battle types leave totalCountItem unchanged.
		if(Singleton<World>.Instance.battleType==BattleMode_Type.StageMode)
		{
			Singleton<World>.Instance.countEnermyKill = Singleton<MgrData>.Instance.stageMode_KillCount;
			totalCountItem = 1;
		}
		else if(Singleton<World>.Instance.battleType==BattleMode_Type.SearchMode)
		{
			totalCountItem = 3;
		}


		// Experience is added to World here, once per panel, since InitData runs from Awake.
		exp = Singleton<World>.Instance.GetAddExp();

		Singleton<World>.Instance.exp += exp;

		this.textCount.text = countItem.ToString();
		this.textTotalCount.text = totalCountItem.ToString();

		this.textCount_Gift.text = countItem.ToString();
		this.textTotalCount_Gift.text = totalCountItem.ToString();

		this.textExp.text = exp.ToString();

		this.textTotalCount_Bullet.text = Singleton<World>.Instance.countBullet.ToString();

		// Cleared so box filling in StartAnim begins at box 0.
		listSeletedItem.Clear();
	}





	// 맵 리워드 스틱리
	private void SetItemStickyReward()
	{
		// Every sticky row with this map id is placed, in table order, into the next free box, so
		// these items appear whenever this method runs for the map.
		int _mapID = Singleton<World>.Instance.mapID;

		for(int i=0; i<Google2u.sticky_reward.Instance.Rows.Count; i++)
		{
			Google2u.sticky_rewardRow rowData = Google2u.sticky_reward.Instance.Rows[i];

			if(_mapID==rowData._map_id)
			{
				MapRewardItemData _data = new MapRewardItemData();

				_data.item_name 	= rowData._item_name;
				_data.item_id 		= rowData._item_id;
				_data.img_index 	= rowData._img_index;
				_data.count_min 	= rowData._count_min;
				_data.count_max 	= rowData._count_max;

				// The +1 makes count_max reachable with integer Random.Range.
				_data.count 		= UnityEngine.Random.Range(_data.count_min, _data.count_max+1);


				int indexNum = listSeletedItem.Count;




				// Item ids 102, 103 and 104 scale by 10% per matching find level, truncated, then
				// add a flat skill value. For example, count 10 with levelFindFood 3 gives
				// (int)(10 × 1.3) = 13, and skill "2302" with value_01 of 2 makes it 15.
				if(_data.item_id==102)
				{
					if(Singleton<World>.Instance.levelFindFood!=0)
					{
						_data.count = (int)(_data.count*(1+Singleton<World>.Instance.levelFindFood*0.1f));
					}
					
					if(Singleton<MgrSkill>.Instance.skillDatas.ContainsKey("2302"))
					{
						_data.count +=(int)Singleton<MgrSkill>.Instance.skillDatas["2302"].value_01;
					}
				}
				else if(_data.item_id==103)
				{
					if(Singleton<World>.Instance.levelFindWater!=0)
					{
						_data.count = (int)(_data.count*(1+Singleton<World>.Instance.levelFindWater*0.1f));
					}

					if(Singleton<MgrSkill>.Instance.skillDatas.ContainsKey("2301"))
					{
						_data.count +=(int)Singleton<MgrSkill>.Instance.skillDatas["2301"].value_01;
					}
				}
				else if(_data.item_id==104)
				{
					if(Singleton<World>.Instance.levelFindWood!=0)
					{
						_data.count = (int)(_data.count*(1+Singleton<World>.Instance.levelFindWood*0.1f));
					}

					if(Singleton<MgrSkill>.Instance.skillDatas.ContainsKey("2303"))
					{
						_data.count +=(int)Singleton<MgrSkill>.Instance.skillDatas["2303"].value_01;
					}
				}
				else if(_data.item_id==106)
				{
					// For id 106 the bonuses stack multiplicatively and truncate once at the end:
					// count 10 with levelFindParts 2 gives 12, GetAddPartsRate 50 gives 18, and
					// skill "9902" with value_01 of 0.1 gives 19.8, stored as 19. The parts rate
					// is divided by 100, while value_01 is added to 1 as it stands.
					if(Singleton<World>.Instance.levelFindParts!=0)
					{
						_data.count = (int)(_data.count*(1+Singleton<World>.Instance.levelFindParts*0.1f));
					}

					float _rate = _data.count*(1+Singleton<World>.Instance.groupInfo.GetAddPartsRate()*0.01f);

					if(Singleton<MgrSkill>.Instance.skillDatas.ContainsKey("9902"))
					{
						_rate = _rate*(1+Singleton<MgrSkill>.Instance.skillDatas["9902"].value_01);
					}

					_data.count = (int)_rate;
				}


				// With a nonzero car level, every item except ids 301, 401, 402 and 403 gets
				// GetAddResourceRate percent more, truncated: 13 with a rate of 20 becomes
				// (int)15.6 = 15.
				if(Singleton<World>.Instance.levelCar!=0 && _data.item_id!=301 && _data.item_id!=401 && _data.item_id!=402 && _data.item_id!=403)
				{
					float _rate = _data.count*(1+Singleton<World>.Instance.GetAddResourceRate()*0.01f);

					_data.count = (int)_rate;
				}


				string localText = I2.Loc.ScriptLocalization.Get(_data.item_name) + " x" + _data.count.ToString();
				// indexNum was read before the add, so each item's box index equals its position
				// in listSeletedItem.
				ctrSuffleBox.itemBox[indexNum].SettingItem(_data.item_id, localText, _data.count);

				listSeletedItem.Add(_data);
			}
		}
	}


	/// <summary>
	/// Same steps as SetItemStickyReward, but reads the hell sticky table; the bonus rules are
	/// identical.
	/// </summary>
	private void SetItemStickyReward_Hell()
	{
		int _mapID = Singleton<World>.Instance.mapID;

		for(int i=0; i<Google2u.sticky_reward_hell.Instance.Rows.Count; i++)
		{
			Google2u.sticky_reward_hellRow rowData = Google2u.sticky_reward_hell.Instance.Rows[i];
 
			if(_mapID==rowData._map_id)
			{
				MapRewardItemData _data = new MapRewardItemData();

				_data.item_name 	= rowData._item_name;
				_data.item_id 		= rowData._item_id;
				_data.img_index 	= rowData._img_index;
				_data.count_min 	= rowData._count_min;
				_data.count_max 	= rowData._count_max;

				_data.count 		= UnityEngine.Random.Range(_data.count_min, _data.count_max+1);


				int indexNum = listSeletedItem.Count;




				if(_data.item_id==102)
				{
					if(Singleton<World>.Instance.levelFindFood!=0)
					{
						_data.count = (int)(_data.count*(1+Singleton<World>.Instance.levelFindFood*0.1f));
					}
					
					if(Singleton<MgrSkill>.Instance.skillDatas.ContainsKey("2302"))
					{
						_data.count +=(int)Singleton<MgrSkill>.Instance.skillDatas["2302"].value_01;
					}
				}
				else if(_data.item_id==103)
				{
					if(Singleton<World>.Instance.levelFindWater!=0)
					{
						_data.count = (int)(_data.count*(1+Singleton<World>.Instance.levelFindWater*0.1f));
					}

					if(Singleton<MgrSkill>.Instance.skillDatas.ContainsKey("2301"))
					{
						_data.count +=(int)Singleton<MgrSkill>.Instance.skillDatas["2301"].value_01;
					}
				}
				else if(_data.item_id==104)
				{
					if(Singleton<World>.Instance.levelFindWood!=0)
					{
						_data.count = (int)(_data.count*(1+Singleton<World>.Instance.levelFindWood*0.1f));
					}

					if(Singleton<MgrSkill>.Instance.skillDatas.ContainsKey("2303"))
					{
						_data.count +=(int)Singleton<MgrSkill>.Instance.skillDatas["2303"].value_01;
					}
				}
				else if(_data.item_id==106)
				{
					if(Singleton<World>.Instance.levelFindParts!=0)
					{
						_data.count = (int)(_data.count*(1+Singleton<World>.Instance.levelFindParts*0.1f));
					}

					float _rate = _data.count*(1+Singleton<World>.Instance.groupInfo.GetAddPartsRate()*0.01f);

					if(Singleton<MgrSkill>.Instance.skillDatas.ContainsKey("9902"))
					{
						_rate = _rate*(1+Singleton<MgrSkill>.Instance.skillDatas["9902"].value_01);
					}

					_data.count = (int)_rate;
				}


				if(Singleton<World>.Instance.levelCar!=0 && _data.item_id!=301 && _data.item_id!=401 && _data.item_id!=402 && _data.item_id!=403)
				{
					float _rate = _data.count*(1+Singleton<World>.Instance.GetAddResourceRate()*0.01f);

					_data.count = (int)_rate;
				}


				string localText = I2.Loc.ScriptLocalization.Get(_data.item_name) + " x" + _data.count.ToString();
				ctrSuffleBox.itemBox[indexNum].SettingItem(_data.item_id, localText, _data.count);

				listSeletedItem.Add(_data);
			}
		}
	}







	private void SetItemLoop()
	{
		// Rolls 1 to 9999 (the upper bound is exclusive) and takes the first row whose inclusive
		// rate_min..rate_max range holds the roll, so each row's chance follows the width of its
		// range.
		MapRewardItemData _data = FindMapRewardItemData(UnityEngine.Random.Range(1,10000));


		if(bSkipSerum)
		{
			// Rerolls by recursion until an item other than 107 comes up; the box index is read
			// only after this check, so the new call fills the same box.
			if(_data.item_id==107)
			{
				SetItemLoop();
				return;
			}
		}


		int indexNum = listSeletedItem.Count;


		// count_max + 1 makes the roll include count_max, as in the sticky rolls. The list entry
		// itself is modified, so two boxes that draw the same item share one instance.
		_data.count = UnityEngine.Random.Range(_data.count_min, _data.count_max+1);


		if(_data.item_id==102)
		{
			if(Singleton<World>.Instance.levelFindFood!=0)
			{
				_data.count = (int)(_data.count*(1+Singleton<World>.Instance.levelFindFood*0.1f));
			}
			
			if(Singleton<MgrSkill>.Instance.skillDatas.ContainsKey("2302"))
			{
				_data.count +=(int)Singleton<MgrSkill>.Instance.skillDatas["2302"].value_01;
			}
		}
		else if(_data.item_id==103)
		{
			if(Singleton<World>.Instance.levelFindWater!=0)
			{
				_data.count = (int)(_data.count*(1+Singleton<World>.Instance.levelFindWater*0.1f));
			}

			if(Singleton<MgrSkill>.Instance.skillDatas.ContainsKey("2301"))
			{
				_data.count +=(int)Singleton<MgrSkill>.Instance.skillDatas["2301"].value_01;
			}
		}
		else if(_data.item_id==104)
		{
			if(Singleton<World>.Instance.levelFindWood!=0)
			{
				_data.count = (int)(_data.count*(1+Singleton<World>.Instance.levelFindWood*0.1f));
			}

			if(Singleton<MgrSkill>.Instance.skillDatas.ContainsKey("2303"))
			{
				_data.count +=(int)Singleton<MgrSkill>.Instance.skillDatas["2303"].value_01;
			}
		}
		else if(_data.item_id==106)
		{
			if(Singleton<World>.Instance.levelFindParts!=0)
			{
				_data.count = (int)(_data.count*(1+Singleton<World>.Instance.levelFindParts*0.1f));
			}

			float _rate = _data.count*(1+Singleton<World>.Instance.groupInfo.GetAddPartsRate()*0.01f);

			if(Singleton<MgrSkill>.Instance.skillDatas.ContainsKey("9902"))
			{
				_rate = _rate*(1+Singleton<MgrSkill>.Instance.skillDatas["9902"].value_01);
			}

			_data.count = (int)_rate;
		}


		if(Singleton<World>.Instance.levelCar!=0 && _data.item_id!=301 && _data.item_id!=401 && _data.item_id!=402 && _data.item_id!=403)
		{
			float _rate = _data.count*(1+Singleton<World>.Instance.GetAddResourceRate()*0.01f);

			_data.count = (int)_rate;
		}


		string localText = I2.Loc.ScriptLocalization.Get(_data.item_name) + " x" + _data.count.ToString();
		ctrSuffleBox.itemBox[indexNum].SettingItem(_data.item_id, localText, _data.count);

		listSeletedItem.Add(_data);





		// Recurses until COUNT_MAP_REWARDITEM boxes hold items; each call places exactly one item.
		if(listSeletedItem.Count<Constants.COUNT_MAP_REWARDITEM)
		{
			SetItemLoop();
		}
	}




	/// <summary>
	/// Linear search by item id; returns the first match, or null when the map table lacks that id.
	/// </summary>
	private MapRewardItemData FindMapRewardItemDataById(int _id)
	{
		for(int i=0; i<listItemData.Count; i++)
		{
			if(listItemData[i].item_id==_id)
			{
				return listItemData[i];
			}
		}

		return null;
	}


	/// <summary>
	/// Returns null when no row's range contains the roll.
	/// </summary>
	private MapRewardItemData FindMapRewardItemData(int _rate)
	{
		for(int i=0; i<listItemData.Count; i++)
		{
			if(_rate>=listItemData[i].rate_min && _rate<=listItemData[i].rate_max)
			{
				return listItemData[i];
			}
		}

		return null;
	}




	// 리워드 아이템 셋팅
	public void GetRewardListItem()
	{
		// Cleared first so a repeat call does not append the same rows twice.
		listItemData.Clear();

		// Map ids below 200 read the map01 tables, 200 to 299 the map02 tables, and 300 and up the
		// map03 tables; within each, bHellMode selects the hell variant and only rows with this
		// map id are kept.
		int _mapID = Singleton<World>.Instance.mapID;


		// 구글 시트 셋팅
		if(_mapID<200)
		{
			if(!bHellMode)
			{
				for(int i=0; i<Google2u.map01_reward.Instance.Rows.Count; i++)
				{
					Google2u.map01_rewardRow rowData = Google2u.map01_reward.Instance.Rows[i];

					if(rowData._map_id==_mapID)
					{
						MapRewardItemData _data = new MapRewardItemData();

						_data.item_name = rowData._item_name;
						_data.img_index = rowData._img_index;
						_data.item_id 	= rowData._item_id;

						_data.count_max = rowData._count_max;
						_data.count_min = rowData._count_min;

						_data.rate_max 	= rowData._rate_max;
						_data.rate_min 	= rowData._rate_min;

						listItemData.Add(_data);
					}
				}
			}
			else
			{
				for(int i=0; i<Google2u.map01_reward_hell.Instance.Rows.Count; i++)
				{
					Google2u.map01_reward_hellRow rowData = Google2u.map01_reward_hell.Instance.Rows[i];

					if(rowData._map_id==_mapID)
					{
						MapRewardItemData _data = new MapRewardItemData();

						_data.item_name = rowData._item_name;
						_data.img_index = rowData._img_index;
						_data.item_id 	= rowData._item_id;

						_data.count_max = rowData._count_max;
						_data.count_min = rowData._count_min;

						_data.rate_max 	= rowData._rate_max;
						_data.rate_min 	= rowData._rate_min;

						listItemData.Add(_data);
					}
				}
			}
		}
		else if(_mapID<300)
		{
			if(!bHellMode)
			{
				for(int i=0; i<Google2u.map02_reward.Instance.Rows.Count; i++)
				{
					Google2u.map02_rewardRow rowData = Google2u.map02_reward.Instance.Rows[i];

					if(rowData._map_id==_mapID)
					{
						MapRewardItemData _data = new MapRewardItemData();

						_data.item_name = rowData._item_name;
						_data.img_index = rowData._img_index;
						_data.item_id 	= rowData._item_id;

						_data.count_max = rowData._count_max;
						_data.count_min = rowData._count_min;

						_data.rate_max 	= rowData._rate_max;
						_data.rate_min 	= rowData._rate_min;

						listItemData.Add(_data);
					}
				}
			}
			else
			{
				for(int i=0; i<Google2u.map02_reward_hell.Instance.Rows.Count; i++)
				{
					Google2u.map02_reward_hellRow rowData = Google2u.map02_reward_hell.Instance.Rows[i];

					if(rowData._map_id==_mapID)
					{
						MapRewardItemData _data = new MapRewardItemData();

						_data.item_name = rowData._item_name;
						_data.img_index = rowData._img_index;
						_data.item_id 	= rowData._item_id;

						_data.count_max = rowData._count_max;
						_data.count_min = rowData._count_min;

						_data.rate_max 	= rowData._rate_max;
						_data.rate_min 	= rowData._rate_min;

						listItemData.Add(_data);
					}
				}
			}
		}
		else
		{
			if(!bHellMode)
			{
				for(int i=0; i<Google2u.map03_reward.Instance.Rows.Count; i++)
				{
					Google2u.map03_rewardRow rowData = Google2u.map03_reward.Instance.Rows[i];

					if(rowData._map_id==_mapID)
					{
						MapRewardItemData _data = new MapRewardItemData();

						_data.item_name = rowData._item_name;
						_data.img_index = rowData._img_index;
						_data.item_id 	= rowData._item_id;

						_data.count_max = rowData._count_max;
						_data.count_min = rowData._count_min;

						_data.rate_max 	= rowData._rate_max;
						_data.rate_min 	= rowData._rate_min;

						listItemData.Add(_data);
					}
				}
			}
			else
			{
				for(int i=0; i<Google2u.map03_reward_hell.Instance.Rows.Count; i++)
				{
					Google2u.map03_reward_hellRow rowData = Google2u.map03_reward_hell.Instance.Rows[i];

					if(rowData._map_id==_mapID)
					{
						MapRewardItemData _data = new MapRewardItemData();

						_data.item_name = rowData._item_name;
						_data.img_index = rowData._img_index;
						_data.item_id 	= rowData._item_id;

						_data.count_max = rowData._count_max;
						_data.count_min = rowData._count_min;

						_data.rate_max 	= rowData._rate_max;
						_data.rate_min 	= rowData._rate_min;

						listItemData.Add(_data);
					}
				}
			}
		}
	}


	public bool CheckItemCount()
	{
		// True once the opened count reaches or passes the allowed count.
		if(countItem>=totalCountItem)
		{
			return true;
		}

		return false;
	}

	public void UpdateInfo()
	{
		this.textCount.text = countItem.ToString();
		this.textTotalCount.text = totalCountItem.ToString();

		this.textCount_Gift.text = countItem.ToString();
		this.textTotalCount_Gift.text = totalCountItem.ToString();

		this.textTotalCount_Bullet.text = Singleton<World>.Instance.countBullet.ToString();


		// The equality check plays the sound only on the click that reaches the limit.
		if(countItem==totalCountItem)
		{
			Singleton<SoundManager>.Instance.PlayEffect("play_explore_sfx_boxfree");
		}


		if(CheckItemCount())
		{
			ShowRewardInfoEnd();
		}
		else
		{
			// Hides the home button at once while boxes remain, for example after an extra-box ad
			// raises the limit from 3 to 5.
			objButtonHome.transform.DOScale(0, 0);
		}
	}

	private void ShowRewardInfoEnd()
	{
		// Each listed tutorial index notifies its result step before the end panel opens.
		if(Singleton<MgrTutorial>.Instance.indexTutorial==5)
		{
			Result_ResourceDataLink.Instance.Action_Step06();
		}

		if(Singleton<MgrTutorial>.Instance.indexTutorial==10)
		{
			Result_ResourceDataLink.Instance.Action_Step11();
		}

		if(Singleton<MgrTutorial>.Instance.indexTutorial==15)
		{
			Result_ResourceDataLink.Instance.Action_Step16();
		}

		if(Singleton<MgrTutorial>.Instance.indexTutorial==20)
		{
			Result_ResourceDataLink.Instance.Action_Step21();
		}

		// Pops the home button back in and swaps both reward panels for the end panel.
		objButtonHome.transform.DOScale(1, 0.15f).SetEase(Ease.OutBack);

		objRewardInfo.SetActive(false);
		objRewardInfoGift.SetActive(false);
		objRewardInfoEnd.SetActive(true);
	}


	// 클릭 드럼통
	public void ClickBox()
	{
		Singleton<SoundManager>.Instance.PlayEffect("common_btn_in");

		// Each box click counts one; UpdateInfo then decides whether the end panel appears.
		countItem += 1;

		UpdateInfo();
	}

	public void ClickAd()
	{
		// Further taps are ignored until the check fails or RewardAd clears bLockBox.
		if(bLockBox)
		{
			return;
		}

		bLockBox = true;

		Singleton<SoundManager>.Instance.PlayEffect("common_btn_in");

		Debug.Log("ClickAd");

		// Set before CheckWifi because the result comes back asynchronously and is routed by this
		// value.
		_indexWifi = 1;

		CheckWifi(this.gameObject);

		// Both ad buttons are hidden together; CheckWifi_Fail shows them again.
		objButtonAd.SetActive(false);
		objButtonAd_Gift.SetActive(false);
	}

	public void ClickHome()
	{
		Singleton<SoundManager>.Instance.PlayEffect("common_btn_in");

		Singleton<World>.Instance.IncreaseSurvialDay();

		Singleton<World>.Instance.LoadScene("Lobby Main", true);
	}

	public void RewardAd()
	{
		Debug.Log("RewardAd");

		// Unlocks the ad buttons and counts the watched ad.
		bLockBox = false;

		Singleton<World>.Instance.groupInfo.AddCountAd();


		// bSendGiftItem was set in CheckWifi_Success. False means the extra-box ad, which adds two
		// boxes (3 becomes 5) and refreshes the counters; while countItem is below the new limit,
		// UpdateInfo hides the home button.
		if(!bSendGiftItem)
		{
			this.totalCountItem = this.totalCountItem + 2;

			objButtonAd.SetActive(false);
			objButtonAd_Gift.SetActive(false);

			UpdateInfo();
		}
		else
		{
			// The gift ad grants the rolled gift and switches back to the normal reward panel.
			GetGiftItem();

			objRewardInfo.SetActive(true);
			objRewardInfoGift.SetActive(false);
		}
	}



	public void ClickAd_Gift()
	{
		if(bLockBox)
		{
			return;
		}

		bLockBox = true;

		// Only this button is hidden; CheckWifi_Fail restores it when the check fails.
		objButtonAd_GiftItem.SetActive(false);

		Singleton<SoundManager>.Instance.PlayEffect("common_btn_in");

		_indexWifi = 2;
		CheckWifi(this.gameObject);

	}







	public void SetGiftItem()
	{
		// With no exp buff active, a roll of 1 to 1000 picks the gift by band, 200, 300, 125, 125,
		// 125 and 125 wide for indexes 0 to 5. With a buff active the roll stops at 875, so index
		// 5, which starts an exp buff in GetGiftItem, cannot be offered; a roll of 640 gives index
		// 3 either way.
		if(Singleton<MgrTime>.Instance.effectExpBuff==0)
		{
			int _getRate = UnityEngine.Random.Range(1, 1001);

			if(_getRate>=1 && _getRate<=200)
			{
				indexGiftItem = 0;
			}
			else if(_getRate>=201 && _getRate<=500)
			{
				indexGiftItem = 1;
			}
			else if(_getRate>=501 && _getRate<=625)
			{
				indexGiftItem = 2;
			}
			else if(_getRate>=626 && _getRate<=750)
			{
				indexGiftItem = 3;
			}
			else if(_getRate>=751 && _getRate<=875)
			{
				indexGiftItem = 4;
			}
			else if(_getRate>=876 && _getRate<=1000)
			{
				indexGiftItem = 5;
			}
		}
		else
		{
			int _getRate = UnityEngine.Random.Range(1, 876);

			if(_getRate>=1 && _getRate<=200)
			{
				indexGiftItem = 0;
			}
			else if(_getRate>=201 && _getRate<=500)
			{
				indexGiftItem = 1;
			}
			else if(_getRate>=501 && _getRate<=625)
			{
				indexGiftItem = 2;
			}
			else if(_getRate>=626 && _getRate<=750)
			{
				indexGiftItem = 3;
			}
			else if(_getRate>=751 && _getRate<=875)
			{
				indexGiftItem = 4;
			}
		}






		// Sets the label's localization term and its count parameter; each count matches the
		// amount GetGiftItem grants for the same index.
		if(indexGiftItem==0)
		{
			textGiftItemName.GetComponent<I2.Loc.Localize>().SetTerm("강화 총알 {[count]}");
			textGiftItemName.GetComponent<I2.Loc.LocalizationParamsManager>().SetParameterValue("count", "30", true);
		}
		else if(indexGiftItem==1)
		{
			textGiftItemName.GetComponent<I2.Loc.Localize>().SetTerm("병따개 +{[count]}");
			textGiftItemName.GetComponent<I2.Loc.LocalizationParamsManager>().SetParameterValue("count", "5", true);
		}
		else if(indexGiftItem==2)
		{
			textGiftItemName.GetComponent<I2.Loc.Localize>().SetTerm("가솔린 {[count]}");
			textGiftItemName.GetComponent<I2.Loc.LocalizationParamsManager>().SetParameterValue("count", "5", true);
		}
		else if(indexGiftItem==3)
		{
			textGiftItemName.GetComponent<I2.Loc.Localize>().SetTerm("혈청 {[count]}");
			textGiftItemName.GetComponent<I2.Loc.LocalizationParamsManager>().SetParameterValue("count", "3", true);
		}
		else if(indexGiftItem==4)
		{
			textGiftItemName.GetComponent<I2.Loc.Localize>().SetTerm("철조망 {[count]}");
			textGiftItemName.GetComponent<I2.Loc.LocalizationParamsManager>().SetParameterValue("count", "3", true);
		}
		else if(indexGiftItem==5)
		{
			textGiftItemName.GetComponent<I2.Loc.Localize>().SetTerm("GiftBox_Item_32");
			textGiftItemName.GetComponent<I2.Loc.LocalizationParamsManager>().SetParameterValue("count", "20", true);
		}

		// spriteGifts needs at least six entries, one per index.
		imgGiftItem.sprite = spriteGifts[indexGiftItem];

		Debug.Log("SetGiftItem indexGiftItem " + indexGiftItem);
		Debug.Log("SetGiftItem textGiftItemName " + textGiftItemName.text);
	}

	public void GetGiftItem()
	{
		Debug.Log("GetGiftItem");

		// Adds the gift chosen by SetGiftItem to World and shows a toast with the amount; only the
		// bullet label is refreshed, as it is the only one of these counters shown on this panel.
		if(indexGiftItem==0)
		{
			Singleton<World>.Instance.countBullet += 30;
			Singleton<GameManager>.Instance.MiddleToastWithVaule("강화 총알 {[value01]}개를 획득했습니다.", "30", false);

			textTotalCount_Bullet.text = Singleton<World>.Instance.countBullet.ToString();
		}
		else if(indexGiftItem==1)
		{
			Singleton<World>.Instance.countCap += 5;
			Singleton<GameManager>.Instance.MiddleToastWithVaule("병뚜껑 {[value01]}개를 획득했습니다.", "5", false);
		}
		else if(indexGiftItem==2)
		{
			Singleton<World>.Instance.countFuel += 5;
			Singleton<GameManager>.Instance.MiddleToastWithVaule("가솔린 {[value01]}개를 획득했습니다.", "5", false);
		}
		else if(indexGiftItem==3)
		{
			Singleton<World>.Instance.countSerum += 3;
			Singleton<GameManager>.Instance.MiddleToastWithVaule("백신 {[value01]}개를 획득했습니다.", "3", false);
		}
		else if(indexGiftItem==4)
		{
			Singleton<World>.Instance.countFence += 3;
			Singleton<GameManager>.Instance.MiddleToastWithVaule("철조망 {[value01]}개를 획득했습니다.", "3", false);
		}
		else if(indexGiftItem==5)
		{
			Singleton<GameManager>.Instance.MiddleToastWithVaule("생존자 경험치 Exp {[value01]}배가 적용됩니다.", "2", false);

			// Index 5 grants no item but starts an exp buff through MgrTime with arguments 2 and
			// 20.
			Singleton<MgrTime>.Instance.StartExpBuff(2, 20);
		}
	}

	IEnumerator LoadingCo()
	{
		// Shows the loading indicator for a fixed ten seconds, independent of any request.
		loading.StartLoadingProgress(10f);

		yield return new WaitForSeconds(10f);

		loading.EndLoadingProgress();

	}




	// 인터넷 연결 체크
	public void CheckWifi(GameObject _obj)
	{
		// The loading indicator covers the request, and both callback branches close it. On
		// failure bLockBox is cleared before the fail message, so the buttons restored by
		// CheckWifi_Fail can be tapped again, and a warning popup is shown.
		loading.StartLoadingProgress(10);

		StartCoroutine(checkInternetConnection((bool isConnected) =>
		{
			if (isConnected)
			{
				loading.EndLoadingProgress();

				// SendMessage calls the named method on the components of _obj; both callers pass
				// this panel's own object, so this reaches CheckWifi_Success or CheckWifi_Fail
				// below.
				_obj.SendMessage("CheckWifi_Success");
			}
			else
			{
				bLockBox = false;
				
				loading.EndLoadingProgress();
				
				_obj.SendMessage("CheckWifi_Fail");

				StartCoroutine(ConnectNetworkMessageCo());
			}
		}));

	}


	public void CheckWifi_Success()
	{
		// bSendGiftItem is set before the ad starts so RewardAd knows which reward to grant.
		if(_indexWifi==1)
		{
			bSendGiftItem = false;

			UnityAdsHelper.Instance.ShowRewardedAd(this.gameObject);
		}
		else if(_indexWifi==2)
		{
			bSendGiftItem = true;
			UnityAdsHelper.Instance.ShowRewardedAd(this.gameObject);
		}
	}

	public void CheckWifi_Fail()
	{
		// Restores the buttons hidden by the click that started the check.
		if(_indexWifi==1)
		{
			objButtonAd.SetActive(true);
			objButtonAd_Gift.SetActive(true);
		}
		else if(_indexWifi==2)
		{
			objButtonAd_GiftItem.SetActive(true);
		}
	}


	IEnumerator checkInternetConnection(Action<bool> action)
	{
		// A GET to a fixed public address; the request's isError flag alone decides the value
		// passed to the callback.
		UnityWebRequest www = UnityWebRequest.Get("http://google.com");

		yield return www.Send();

		if(www.isError)
		{
			action(false);
		}
		else
		{
			action(true);
		}
		// Disposed only after the callback has run.
		www.Dispose();
	}

	private IEnumerator ConnectNetworkMessageCo()
	{
		// Loads the warning prefab from Resources and parents it here with worldPositionStays
		// false so it keeps its prefab layout; it is destroyed after two seconds.
		GameObject _panel = (GameObject)Instantiate(Resources.Load("Panels/Popup_warning_networking"), Vector3.zero, Quaternion.identity);
		_panel.transform.SetParent(this.transform, false);

		yield return new WaitForSeconds(2f);

		Destroy(_panel);
	}
}
