/*
 * Draws random box rewards and drives the reveal screen. Init draws one or ten items through
 * GetItemByRandomBox, shows their sprites and names, raises each item's owned amount, marks it new
 * and bumps two achievement counters per item. It then saves and fires the refresh mark event.
 * Update spins and fades in the light once isRotate is set, and a tap either skips the reveal
 * animation to its end or closes the popup.
 */
using Firebase.Analytics;
using System;
using System.Collections.Generic;
using UnityEngine;

public class UI_Bind_RandomBoxResult : UI_Base
{
    public enum eBoxType { NONE=-1, ONE, TEN} //none, 1회, 10회

    public Animation anim;
    public bool isRotate;
    public UISprite lightSprite;
    public GameObject[] boxTemplateObject; //0=1회상자 1=10회상자
    public UISprite oneItemSprite;
    public UILabel oneItemLabel;
    public UISprite[] arrTenItemSprite;
    public UILabel[] arrTenItemLabel;

    public void Init(eBoxType type)
    {
        DataManager.Instance.DailyCheck();

        switch (type)
        {
            case eBoxType.ONE:
                boxTemplateObject[0].SetActive(true);
                ItemData itemData = GetItemByRandomBox();

                oneItemSprite.spriteName = itemData.res_name;
                oneItemLabel.text = itemData.name;

                ItemInfo itemInfo = DataManager.Instance.GetItemInfo(itemData.id);

                // An amount sitting exactly at 25, 50 or 75 for level 0, 1 or 2 stays where it is;
                // any other amount gains one. For example, level 1 with 49 becomes 50, and another
                // pull leaves it at 50.
                if(itemInfo.item_level == 0 && itemInfo.item_amount == 25)
                {
                    itemInfo.item_amount = 25;
                }
                else if(itemInfo.item_level == 1 && itemInfo.item_amount == 50)
                {
                    itemInfo.item_amount = 50;
                }
                else if(itemInfo.item_level == 2 && itemInfo.item_amount == 75)
                {
                    itemInfo.item_amount = 75;
                }
                else
                {
                    itemInfo.item_amount++;
                }

                itemInfo.item_new = 1;


                // In a single pull the event is logged even when the amount stayed at its cap.
                FirebaseAnalytics.LogEvent("EVENT_RANDOMBOX_GAMBLE");
                DataManager.Instance.PlusAchievementInfoValue(2, 1);
                DataManager.Instance.PlusAchievementInfoValue(10, 1);

                break;
            case eBoxType.TEN:
                boxTemplateObject[1].SetActive(true);

                List<ItemData> list = new List<ItemData>();

                //10개 뽑기
                for (int i = 0; i < 10; i++)
                {
                    list.Add(GetItemByRandomBox());
                }

                // This pass runs after all ten draws. Index i pairs draw i with the i-th sprite
                // and label, so both arrays need ten slots.
                for (int i = 0; i < 10; i++)
                {
                    int index = i;
                    arrTenItemSprite[index].spriteName = list[index].res_name;
                    arrTenItemLabel[index].text = list[index].name;

                    ItemInfo itemInfo1 = DataManager.Instance.GetItemInfo(list[index].id);


                    if (itemInfo1.item_level == 0 && itemInfo1.item_amount == 25)
                    {
                        itemInfo1.item_amount = 25;
                    }
                    else if (itemInfo1.item_level == 1 && itemInfo1.item_amount == 50)
                    {
                        itemInfo1.item_amount = 50;
                    }
                    else if (itemInfo1.item_level == 2 && itemInfo1.item_amount == 75)
                    {
                        itemInfo1.item_amount = 75;
                    }
                    else
                    {
                        itemInfo1.item_amount++;
                        // In a ten pull, the event is logged only for draws whose amount went up.
                        FirebaseAnalytics.LogEvent("EVENT_RANDOMBOX_GAMBLE");
                    }

                    itemInfo1.item_new = 1;

                    // Counted per draw, so a ten pull adds 10 to each counter.
                    DataManager.Instance.PlusAchievementInfoValue(2, 1);
                    DataManager.Instance.PlusAchievementInfoValue(10, 1);
                }

                break;
        }

        // Also runs for NONE, which draws nothing but still saves and refreshes.
        DataManager.Instance.SaveInfo();
        EventManager.Instance.onRefreshMark.Invoke();
    }

    private void Update()
    {
        if (isRotate)
        {
            // Turns the light 10 degrees per second about the negative z axis. Alpha rises by 3
            // per second, so it goes from 0 to full in about a third of a second.
            lightSprite.transform.eulerAngles += Vector3.back * Time.deltaTime * 10f;

            if (lightSprite.alpha < 1)
            {
                lightSprite.alpha += Time.deltaTime * 3f;
            }
        }

        if (Input.GetMouseButtonDown(0))
        {
            if (anim.isPlaying)
            {
                // Setting the clip time to its length jumps the reveal to its final frame.
                // Rotation and full light are forced on at the same moment.
                anim["UI_RandomBox"].time = anim["UI_RandomBox"].length;
                isRotate = true;
                lightSprite.alpha = 1f;
            }
            else
            {
                Close();
            }
        }
    }

    public void LightRotate()
    {
        isRotate = true;
        EventManager.Instance.onPlaySound(44);
    }

    public ItemData GetItemByRandomBox()
    {
        List<int> randomBox = DataManager.Instance.GetRandomBoxItemList();
        // Integer Range excludes the upper bound, so each list entry is equally likely, and an
        // item listed twice is twice as likely to be drawn. The entry is used as an index into the
        // ItemData list, and the list must not be empty.
        int rnd = UnityEngine.Random.Range(0, randomBox.Count);
        return DataManager.Instance.GetDataList<ItemData>()[randomBox[rnd]];
    }

    public void BoxShake()
    {
        EventManager.Instance.onPlaySound(43);
    }

    public void BoxSmall()
    {
        EventManager.Instance.onPlaySound(58);
    }
}
