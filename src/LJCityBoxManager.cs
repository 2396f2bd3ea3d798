/*
 * Places copies of the goBox template at random configured spots until the player's city box count
 * is met, and opens a box when it is tapped. Spot data lives in the shared LJUIDataCityBox:
 * allCityBoxPos is parsed once from the game master table, and cityBoxPosKey holds the keys that
 * are in use. Start sends a query whose reply places the first boxes. Later box-count changes
 * place more boxes, and a box-info result stores the rewards and shows the reward panel. OnDestroy
 * clears the used keys and removes the change handler.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using Cymevel.Mercenary2;
using Cymevel.Mercenary2.CameraManager;
using Cymevel.Mercenary2.Message;
using Cymevel.Mercenary2.Data;
using Cymevel.Mercenary2.UI.Data;
using Cymevel.Mercenary2.UI;
using Cymevel.Mercenary2.UI.Utils;
using UnityEngine;

public class LJCityBoxManager : MonoBehaviour
{
    public GameObject goBoxManager;
    public GameObject goBox;

    private LJDtPlayerMe playerMe;
    private LJUIDataCityBox dataBox;

    void Start()
    {
        dataBox = LJUIDataCityBox.Instance;

        if (goBox != null)
        {
            goBox.SetActive(false);
        }

        // Routes 3D UI taps seen by the camera named "CityMainCamera" to ClickBox.
        LJCameraManager.Instance.Register3DUIClickEvent("CityMainCamera", ClickBox);

        LJGame.Instance.SendMessage(this, MsgTarget.Data, new LJMsgDtQuery(LJDataGlobal.IdDtPlayerMe, OnDataQuery, new LJDtQueryParam[] { new LJDtPlayer.QPBase() }));
        LJGame.Instance.SendMessage(this, MsgTarget.Data, new LJMsgDtAddChangeHandler(LJDataGlobal.IdDtPlayerMe, OnDataChange));
    }

    void Update()
    {
       
    }

    void ClickBox(GameObject go)
    { 
        // Only a box this manager placed carries one: the lookup adds none to a tapped building.
        LJCityBox box = System.Linq.Enumerable.FirstOrDefault(go.GetComponents<LJCityBox>());
        if (box != null)
        {
            // Freeing the key lets a later InsertBox reuse this spot.
            dataBox.cityBoxPosKey.Remove(box.boxKey);
            box.OnClick();
        }
    }

    void CopyBox(int key)
    {
        // The template is kept inactive, so each copy must be switched on.
        GameObject temp = UnityEngine.Object.Instantiate(goBox) as GameObject;
        temp.SetActive(true);
        temp.layer = 12;
        temp.transform.localPosition = dataBox.allCityBoxPos[key].pos;

        Transform aniTrans = temp.transform.Find("animation");
        GameObject goAni = aniTrans != null ? aniTrans.gameObject : null;
        if (goAni != null)
        { 
            goAni.transform.localEulerAngles = dataBox.allCityBoxPos[key].rot;
            goAni.transform.localScale = new Vector3(dataBox.allCityBoxPos[key].scale, dataBox.allCityBoxPos[key].scale, dataBox.allCityBoxPos[key].scale);
        }

        if (Camera.main != null)
        {
            Vector3 temp2 = Camera.main.transform.forward;
            temp2.y = 0;
            // A copy whose rotation is zero is turned to face along the camera's forward
            // direction, flattened to the ground plane: forward (0.5,-0.7,0.5) becomes
            // (0.5,0,0.5), a 45° yaw, and the box stays upright.
            if (temp.transform.localEulerAngles.Equals(Vector3.zero))
            {
                temp.transform.rotation = Quaternion.LookRotation(temp2.normalized, Vector3.up);
            }
        }

        LJCityBox tempBox = temp.GetComponent<LJCityBox>();
        tempBox.boxKey = key;		

    }

    void InsertBox()
    {
        // The loop fills spots until the used count reaches cityBoxNum. The second test makes sure
        // there are enough distinct spots for the inner search to end. With 5 spots, cityBoxNum 3
        // and 1 used, it adds 2. With cityBoxNum 6, it places nothing.
        while (dataBox.cityBoxPosKey.Count < this.playerMe.cityBoxNum && dataBox.allCityBoxPos.Count >= this.playerMe.cityBoxNum)
        {
            int tempKey = 0;
            do
            {
                // The integer Range excludes its maximum, so keys run from 0 to Count-1, which
                // matches the keys the parser assigns.
                tempKey = UnityEngine.Random.Range(0, dataBox.allCityBoxPos.Count);
            } while (dataBox.cityBoxPosKey.Contains(tempKey));

            dataBox.cityBoxPosKey.Add(tempKey);
            CopyBox(tempKey);
        }
    }

    void OnDataQuery(LJData data)
    { 
        if (data is LJDtPlayerMe)
        {
            // Parsing happens only once, because the parsed spots stay in the shared data object.
            if (dataBox.allCityBoxPos.Count == 0)
            {
                string temp = LJUIUtils.Instance.GetGameMasterTab().AllCityBoxPos;
                if (string.IsNullOrEmpty(temp))
                {
                    return;
                }
                // Entries are separated by commas and their fields by '|'. An entry with 3 fields
                // gives only a position. An entry with 7 fields adds a rotation and a scale. Any
                // other field count is skipped without using up a key, so keys stay contiguous.
                // For example, "1|0|2,3|0|4|0|90|0|1.5" gives key 0 at (1,0,2), and key 1 at
                // (3,0,4) with rotation (0,90,0) and scale 1.5.
                string[] arr = temp.Split(',');
                if (arr.Length < 1)
                {
                    return;
                }
                int n = 0;
                for (int ii = 0; ii < arr.Length; ii++)
                {
                    string str = arr[ii];
                    if (!string.IsNullOrEmpty(str))
                    {                        
                        string[] str2 = str.Split('|');
                        if (str2.Length == 3)
                        {
                            LJUIDataCityBox.BoxData temp1 = new LJUIDataCityBox.BoxData();
                            temp1.pos = new Vector3(float.Parse(str2[0], CultureInfo.InvariantCulture), float.Parse(str2[1], CultureInfo.InvariantCulture), float.Parse(str2[2], CultureInfo.InvariantCulture));
                            dataBox.allCityBoxPos.Add(n, temp1);
                            n++;
                        }
                        else if (str2.Length == 7)
                        {
                            LJUIDataCityBox.BoxData temp2 = new LJUIDataCityBox.BoxData();
                            temp2.pos = new Vector3(float.Parse(str2[0], CultureInfo.InvariantCulture), float.Parse(str2[1], CultureInfo.InvariantCulture), float.Parse(str2[2], CultureInfo.InvariantCulture));
                            temp2.rot = new Vector3(float.Parse(str2[3], CultureInfo.InvariantCulture), float.Parse(str2[4], CultureInfo.InvariantCulture), float.Parse(str2[5], CultureInfo.InvariantCulture));
                            temp2.scale = float.Parse(str2[6], CultureInfo.InvariantCulture);
                            dataBox.allCityBoxPos.Add(n, temp2);
                            n++;
                        }
                    }
                }
            }

            // The player is stored even when there is no template, so it is set before that check.
            this.playerMe = data as LJDtPlayerMe;
            if (goBox == null)
            {
                return;
            }
            InsertBox();
        }
    }

    void OnDataChange(LJData data, List<LJDtOperationParam> changeParams)
    { 
        LJDtPlayerMe player = data as LJDtPlayerMe;
        if (player != null)
        {
            foreach (var param in changeParams)
            { 
                if (param is LJDtPlayerMe.OPCityBoxNumRes)
                { 
                    // Returning here also skips any later params in this change.
                    if (goBox == null)
                    {
                        return;
                    }
                    this.playerMe = player;
                    InsertBox();
                    continue;
                }

                if (param is LJDtPlayerMe.OPGetCityBoxInfoRes)
                {
                    // The rewards are stored in the shared data before the panel is shown.
                    LJUIDataCityBox.Instance.cityBoxRewards = (param as LJDtPlayerMe.OPGetCityBoxInfoRes).Res.CityBoxes;
                    LJUIUtils.Instance.ShowPanel(LJUIGlobal.IdUICityBoxReward, true, false, false, null);
                    continue;
                }
            }
        }
    }

    public void OnDestroy()
    {
        // Used keys are cleared, but the parsed spots remain, so a new manager starts with every
        // spot free.
        dataBox.cityBoxPosKey.Clear();
        LJGame.Instance.SendMessage(this, MsgTarget.Data, new LJMsgDtDelChangeHandler(LJDataGlobal.IdDtPlayerMe, OnDataChange));
        goBoxManager = null;
        goBox = null;
        playerMe = null;
        dataBox = null;
    }
}
