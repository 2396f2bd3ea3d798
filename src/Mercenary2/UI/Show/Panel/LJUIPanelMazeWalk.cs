/*
 * Shows the maze-walking HUD and its pause panel. The walk panel registers change handlers for
 * maze and player data at setup, queries both when shown, and fills its labels once both answers
 * are in. Each frame it refreshes the monster, box and strength counters and passes mini-map drags
 * to the map camera. A mini-map click either enlarges the map, steps to an adjacent cell, or sends
 * a flash (teleport) request whose result comes back through OnDataChange and moves the player,
 * sometimes followed by one more step. The _isFlash timer blocks further moves until it runs out.
 */
using System;
using System.Collections.Generic;
using Cymevel;
using Cymevel.Mercenary2;
using Cymevel.Mercenary2.Data;
using Cymevel.Mercenary2.Message;
using Cymevel.Mercenary2.UI.Data;
using Cymevel.Mercenary2.UI.Show.Widget;
using Cymevel.Mercenary2.UI.Utils;
using Cymevel.Mercenary2.Sound;
using Cymevel.MercenarySoldier2.Protocols;

using Cymevel.Mercenary2.Logic.Battle;

namespace Cymevel.Mercenary2.UI.Show.Panel
{
    public class LJUIPanelMazeWalk : LJUIPanel
    {
        public LJUIPanelMazeWalk(int id)
            : base(id)
        {
        }

        /// <summary>
        /// The handlers added here are removed only in Destroy. _isFlash starts true with a 2.2 s
        /// wait, so clicks that would move the player are ignored until OnUpdate has added up 2.2 s
        /// of frame time.
        /// </summary>
        public override void IntialValues()
        {
            _goMap = FindChild("LJUIMiniMap", cachedTransform).gameObject;
            _anchor = _goMap.transform.GetComponent<UIAnchor>();
            _labelMonster = FindWidget<LJUILabel>("LJUILabelMonster");
            _labelBox = FindWidget<LJUILabel>("LJUILabelCase");
            _labelStep = FindWidget<LJUILabel>("LJUILabelStep");
            _labelBuyStep = FindWidget<LJUILabel>("LJUILabelBuyStep");
            // The buy-step label stays hidden, although FillData still writes the diamond step
            // count into it.
            _labelBuyStep.Visible = false;
            _btnPause = FindWidget<LJUIButton>("LJUIButtonFightStop");
            _btnPause.AddMsgHandler(OnClickBtnPause);
            _btnMap = FindWidget<LJUIButton>("LJUIButtonMap");
            _btnMap.AddMsgHandler(OnClickBtnMap);

            LJUIButton btnChat = FindWidget<LJUIButton>("LJUIButtonChatOpen");
            btnChat.AddMsgHandler(OnClickBtnChat);

            _isFlash = true;
            _WaitFlashTime = 2.2f;

            _tooggleAccFight = FindWidget<LJUIToggleButton>("LJUIToggleSpeed");
            _tooggleAccFight.AddMsgHandler(OnClickBtnAcc);
            LJGame.Instance.SendMessage(this, MsgTarget.Data, new LJMsgDtAddChangeHandler(LJDataGlobal.IdDtMazeLogic, OnDataChange));
            LJGame.Instance.SendMessage(this, MsgTarget.Data, new LJMsgDtAddChangeHandler(LJDataGlobal.IdDtPlayerMe, OnDataChange));
        }

        public override void Destroy()
        {
            // While the panel's scale animation is unfinished, destruction is deferred by setting
            // delayDestroy. Both data handlers stay registered until Destroy runs with isScaleDone
            // true.
            if (!isScaleDone)
            {
                this.delayDestroy = true;
                return;
            }
            LJGame.Instance.SendMessage(this, MsgTarget.Data, new LJMsgDtDelChangeHandler(LJDataGlobal.IdDtMazeLogic, OnDataChange));
            LJGame.Instance.SendMessage(this, MsgTarget.Data, new LJMsgDtDelChangeHandler(LJDataGlobal.IdDtPlayerMe, OnDataChange));

            _goMap = null;
            _labelMonster = null;
            _labelBox = null;
            _labelStep = null;
            _labelBuyStep = null;
            _btnMap = null;
            _btnPause = null;
            _anchor = null;
            _maze = null;
            _playerMe = null;
            _tooggleAccFight = null;
            base.Destroy();
        }

        /// <summary>
        /// Sets the global Time.timeScale to 2 or 1 and stores "1" or "0" under the player's CharId
        /// followed by "MazeToggleFlag". FillData reads that value back. _playerMe must already
        /// have been set by the player query.
        /// </summary>
        private void OnClickBtnAcc(object obj)
        {
            bool state = _tooggleAccFight.GetToggleState();
            if (state)
            {
                UnityEngine.Time.timeScale = 2.0f;
                UnityEngine.PlayerPrefs.SetString(_playerMe.CharId + "MazeToggleFlag", "1");
            }
            else
            {
                UnityEngine.Time.timeScale = 1.0f;
                UnityEngine.PlayerPrefs.SetString(_playerMe.CharId + "MazeToggleFlag", "0");
            }
        }

        public override void OnPanelShow()
        {
            // The map always starts small on show. The two queries below answer through
            // OnDataQuery, which fills the labels only after both the maze and the player data
            // have arrived.
            _mapIsBigSize = false;
            UnityEngine.Transform cameraTrans = FindChild("3DTexture", cachedTransform);
            UITexture tex = cameraTrans.GetComponent<UITexture>();
            LJBhvMiniMapTexture.Instance.SetShowTexture(tex);
            LJBhvMiniMapTexture.Instance.SetCameraParam(_mapIsBigSize);
            SetMapSize(_mapIsBigSize);

            LJGame.Instance.SendMessage(this, MsgTarget.Data, new LJMsgDtQuery(LJDataGlobal.IdDtMazeLogic, OnDataQuery, new LJDtMazeLogic.QPMazeLogicInfo()));
            LJGame.Instance.SendMessage(this, MsgTarget.Data, new LJMsgDtQuery(LJDataGlobal.IdDtPlayerMe, OnDataQuery, new LJDtPlayer.QPBase()));
        }

        /// <summary>
        /// Assumes _maze and _playerMe are already set by OnDataQuery; both are loaded, so the
        /// queries of OnPanelShow answer at once.
        /// </summary>
        public override void OnUpdate()
        {
            base.OnUpdate();
            // Each counter is compared with its cached value, so a label is rewritten only on
            // change. For example, found monsters going from 3 to 4 with a total of 10 sets the
            // text to "4/10". The strength label, by contrast, is rewritten every frame.
            if (_numMonster != _maze.AlreadyFoundMonsterNum)
            {
                _numMonster = _maze.AlreadyFoundMonsterNum;
                string monster = string.Format("{0}/{1}", _numMonster, _numMonsterTotal);
                _labelMonster.SetText(monster);
            }

            if (_numBox != _maze.AlreadyFoundBoxNum)
            {
                _numBox = _maze.AlreadyFoundBoxNum;
                string box = string.Format("{0}/{1}", _numBox, _numBoxTotal);
                _labelBox.SetText(box);
            }

            // The free and diamond step counts are only cached here; this method refreshes no
            // label from them.
            if (_numStepFree != _maze.RemainFreeStepTotal || _numStepDiamond != _maze.DiammandStepTotal)
            {
                _numStepFree = _maze.RemainFreeStepTotal;
                _numStepDiamond = _maze.DiammandStepTotal;
            }

            _labelStep.SetText(_playerMe.CurStrength.ToString() + "/" + _playerMe.MaxStrength.ToString());

            // 鼠标滑动地图
            UpdateCameraSlide();

            if (_isFlash)
            {
                // deltaTime is scaled by Time.timeScale. At double speed, the 8.5 s wait after a
                // step therefore ends after about 4.25 real seconds.
                _FlashTime += UnityEngine.Time.deltaTime;
                if (_FlashTime >= _WaitFlashTime)
                {
                    _isFlash = false;
                    _FlashTime = 0;
                }
            }           
        }

        /// <summary>
        /// Does nothing on the frame the left button goes down. On later frames, while the map
        /// button is held, the mouse axis deltas are handed to the mini-map camera as slide values.
        /// </summary>
        private void UpdateCameraSlide()
        {
            if (_btnMap == null)
                return;

            if (UnityEngine.Input.GetMouseButtonDown(0))
                return;

            if (_btnMap.State == UIButtonColor.State.Pressed)
            {
                float x = UnityEngine.Input.GetAxis("Mouse X");
                float y = UnityEngine.Input.GetAxis("Mouse Y");
                LJBhvMiniMapTexture.Instance.SetCameraSlide(true);
                LJBhvMiniMapTexture.Instance.SetCameraSlideValue(x, y);
            }
        }

        private void OnDataChange(LJData data, List<LJDtOperationParam> changeParams)
        {
            // A change notice opens the reward box panel when the maze has at least one drop good.
            // A flash result moves the scene to the cell whose id equals the reported current
            // point.
            if (data is LJDtMazeLogic)
            {
                for (int i = 0; i < changeParams.Count; i++)
                {
                    LJDtOperationParam cur = changeParams[i];
                    if (cur is LJDtMazeLogic.OPDataChangeNotice)
                    {
                        //process maze drop
                        if (_maze.DropGoods != null && _maze.DropGoods.Count > 0)
                        {
                            LJUIDataLottery.Instance.MallBoxRewardItems = _maze.DropGoods;
                            LJUIUtils.Instance.ShowPanel(LJUIGlobal.IdUIBagMallBox);
                        }
                    }
                    else if (cur is LJDtMazeLogic.OPMazeFlashRes)
                    {
                        //直接瞬移
                        LJDtMazeLogic.OPMazeFlashRes res = (LJDtMazeLogic.OPMazeFlashRes)cur;
                        LJDungeonsBattle battle = LJBattle.Instance as LJDungeonsBattle;
                        // Linear search of GameCellInfos that skips null entries and stops at the
                        // first id match. If no cell matches, nothing moves.
                        for (int j = 0; j < battle.GetMazeLogic().mBuild.GameCellInfos.Length; j++)
                        {
                            GameCellInfo gameCellInfo = battle.GetMazeLogic().mBuild.GameCellInfos[j];
                            if (gameCellInfo != null && gameCellInfo.CellID == res.Res.CurrentPoint)
                            {
                                // The order matters: show the cell and clip the map around it,
                                // move "move center" onto it, reload the player, then put the
                                // camera look target 2 units above the cell.
                                gameCellInfo.CellObject.SetActive(true);
                                battle.GetMazeLogic().mBuild.ClipCells(gameCellInfo);
                                UnityEngine.GameObject objCenter = UnityEngine.GameObject.Find("move center");
                                objCenter.transform.localPosition = gameCellInfo.CellObject.transform.localPosition;
                                battle.ReLoadPlayer();

                                //更新角色位置
                                UnityEngine.GameObject look = UnityEngine.GameObject.Find("BattleCameraLookTarget");
                                UnityEngine.Vector3 temp = gameCellInfo.CellObject.transform.localPosition + new UnityEngine.Vector3(0, 2, 0);
                                look.transform.localPosition = temp;

                                // Updating the stand cell and the current point id here means
                                // later adjacency checks in OnClickBtnMap measure from the new
                                // cell.
                                battle.GetMazeLogic().mStandCell = gameCellInfo;
                                battle.GetMazeLogic().SetBBvis(true);
                                battle.SetCurPointId(gameCellInfo.CellID);
                                // Set when the clicked cell was unpassed and the flash landed on
                                // its parent. One step is then taken toward the clicked cell, and
                                // the wait becomes 8.5 s if the move is allowed or 0 if it is not.
                                if (_isNeedWalk)
                                {
                                    _isNeedWalk = false;
                                    battle.ClickDirection(_CellDir);
                                    if (battle.GetDtMazeLogic().IsCanMoveNoPrompt())
                                    {
                                        _isFlash = true;
                                        _WaitFlashTime = 8.5f;
                                    }
                                    else
                                    {
                                        _isFlash = false;
                                        _WaitFlashTime = 0;
                                    }
                                }
                                break;
                            }
                        }
                    }
                }
            }

            if (data is LJDtPlayerMe)
            {
                foreach (LJDtOperationParam info in changeParams)
                {
                    // Any money change re-queries player data, which re-runs FillData through
                    // OnDataQuery.
                    if (info is LJDtPlayer.OpMoney)
                    {
                        LJGame.Instance.SendMessage(this, MsgTarget.Data, new LJMsgDtQuery(LJDataGlobal.IdDtPlayerMe, OnDataQuery, new LJDtPlayer.QPBase()));
                    }
                }
            }
        }

        /// <summary>
        /// Keeps whichever data answered. FillData runs once both are known and again on every
        /// later answer, such as the money re-query.
        /// </summary>
        private void OnDataQuery(LJData data)
        {
            if (data is LJDtMazeLogic)
            {
                _maze = data as LJDtMazeLogic;
            }

            if (data is LJDtPlayerMe)
            {
                _playerMe = data as LJDtPlayerMe;
            }

            if (_maze != null && _playerMe != null)
                FillData();
        }

        private void FillData()
        {
            // Returns early, leaving labels and time scale untouched, when the castle config has
            // no tab for the maze's ConfigID.
            LJDtMysticCastleCfg cfg = LJUIUtils.Instance.GetMysticCastleCfg();
            LJDtMysticCastleTab tab = cfg.GetTab(_maze.ConfigID) as LJDtMysticCastleTab;

            if (tab == null)
                return;

            _numMonsterTotal = tab.GetMonsterCount();
            _numBoxTotal = tab.GetBoxCount();
            _numMonster = _maze.AlreadyFoundMonsterNum;
            _numBox = _maze.AlreadyFoundBoxNum;
            _numStepFree = _maze.RemainFreeStepTotal;
            _numStepDiamond = _maze.DiammandStepTotal;

            string monster = string.Format("{0}/{1}", _numMonster, _numMonsterTotal);
            string box = string.Format("{0}/{1}", _numBox, _numBoxTotal);
            _labelMonster.SetText(monster);
            _labelBox.SetText(box);
            _labelStep.SetText(_playerMe.CurStrength.ToString() + "/" + _playerMe.MaxStrength.ToString());
            _labelBuyStep.SetText("+"+_numStepDiamond.ToString());

            //check Time.timeScale
            string toogle = UnityEngine.PlayerPrefs.GetString(_playerMe.CharId + "MazeToggleFlag", "0");
            if (toogle == "0")
            {
                _tooggleAccFight.SetToggleState(false);
                UnityEngine.Time.timeScale = 1.0f;
            }
            else
            {
                UnityEngine.Time.timeScale = 2.0f;
                _tooggleAccFight.SetToggleState(true);
            }
            // Virtual fights hide the pause button; no branch here shows it again.
            if (LJUIHelperFight.Instance.FightType == LJFightType.VirtualFight)
            {
                _btnPause.Visible = false;
            }

            LJDungeonsBattle battle = LJBattle.Instance as LJDungeonsBattle;
            // Pushes the player's current strength into the battle's maze logic after the labels
            // are filled.
            battle.GetDtMazeLogic().CurStrength = _playerMe.CurStrength;
        }

        private void OnClickBtnPause(object data)
        {
            LJUIUtils.Instance.ShowPanel(LJUIGlobal.IdUIMazePause);
        }

        private void OnClickBtnChat(object data)
        {
            LJUIDataChat.Instance.inMaze = true;
            LJUIUtils.Instance.ShowPanel(LJUIGlobal.IdUIChatMain, true, true);
        }

        /// <summary>
        /// The first click on a small map only enlarges it. With the map big, clicks are ignored
        /// while the flash timer runs or the battle waits. Then a hit on the standing cell does
        /// nothing, an adjacent cell is walked to, any other cell triggers a flash request, and a
        /// miss shrinks the map.
        /// </summary>
        private void OnClickBtnMap(object data)
        {
            if (!_mapIsBigSize)
            {
                _mapIsBigSize = !_mapIsBigSize;
                SetMapSize(_mapIsBigSize);
                LJBhvMiniMapTexture.Instance.SetCameraParam(_mapIsBigSize);
                return;
            }

            LJDungeonsBattle battle = LJBattle.Instance as LJDungeonsBattle;            
            if (_isFlash || battle.BattleStateIsWait())
                return;

            GameCellInfo click = this.ClickCell("MiniCell");
            if (click != null)
            {
                int cur = battle.GetMazeLogic().mStandCell.CellID;
                if (click.CellID == cur)
                    return;

                // Two cells count as adjacent when their ids differ by 1, or when both cells have
                // parents and one is the other's parent. For example, standing on 12, cell 13 is
                // adjacent, and so is cell 20 whose parent is 12.
                if (UnityEngine.Mathf.Abs(click.CellID - cur) == 1 ||
                    (battle.GetMazeLogic().mStandCell.Parent != null && click.Parent != null && 
                    (click.Parent.CellID == battle.GetMazeLogic().mStandCell.CellID || click.CellID == battle.GetMazeLogic().mStandCell.Parent.CellID)))
                {
                    //相邻，走一步
                    int dirX = click.X - battle.GetMazeLogic().mStandCell.X;
                    int dirY = click.Y - battle.GetMazeLogic().mStandCell.Y;
                    // The direction comes from grid deltas. A click one column right on the same
                    // row gives dirX 1 and dirY 0.
                    _CellDir = battle.GetMazeLogic().mBuild.GetDirection(dirX, dirY);
                    battle.ClickDirection(_CellDir);
                    if (battle.GetDtMazeLogic().IsCanMoveNoPrompt())
                    {
                        _isFlash = true;
                        _WaitFlashTime = 8.5f;
                    }
                    else
                    {
                        _isFlash = false;
                        _WaitFlashTime = 0;
                    }
                    return;
                }

                int flashCellId = 0;                
                _WaitFlashTime = 2.2f;

                // Passed cells and cell 0 are flash targets themselves, with the default 2.2 s
                // wait. Any other cell flashes to its parent and then needs one step from the
                // parent toward it, so the wait is 8.5 s.
                if (click.IsPassed || click.CellID == 0)
                {
                    flashCellId = click.CellID;
                }
                else
                {
                    flashCellId = click.Parent.CellID;

                    int dirX = click.X - click.Parent.X;
                    int dirY = click.Y - click.Parent.Y;
                    _CellDir = battle.GetMazeLogic().mBuild.GetDirection(dirX, dirY);
                    _isNeedWalk = true;
                    _WaitFlashTime = 8.5f;
                }

                LJDtMazeLogic.OpMazeFlashInfo context = new LJDtMazeLogic.OpMazeFlashInfo();
                context.CurrentCellId = cur;
                context.FlashCellId = flashCellId;
                LJGame.Instance.SendMessage(this, MsgTarget.Data, new LJMsgDtOperation(LJDataGlobal.IdDtMazeLogic, context));
                // Set after sending the request, so further moves are blocked until OnUpdate's
                // timer runs out.
                _isFlash = true;
            }

            // A click that hit a cell never shrinks the map; only a miss reaches the toggle below.
            if (click != null)
                return;

            _mapIsBigSize = !_mapIsBigSize;
            SetMapSize(_mapIsBigSize);
            LJBhvMiniMapTexture.Instance.SetCameraParam(_mapIsBigSize);
        }

        /// <summary>
        /// Turns the mouse position into a point for the mini-map camera by subtracting an offset
        /// that depends on screen width, then raycasts through all colliders. It returns the cell
        /// info matching the first hit whose name contains CellName and that carries an
        /// LJBhvMazeCell. Example for the default case at 1136x640: tempX is 568 + 60 = 628 and
        /// tempY is 320 - 175 = 145, so mouse (700, 200) becomes (72, 55).
        /// </summary>
        private GameCellInfo ClickCell(string CellName)
        {
            UnityEngine.Camera cameraMini = UnityEngine.GameObject.Find("MiniMapCamera").GetComponent<UnityEngine.Camera>();
            float offsetX = (UnityEngine.Screen.width / 2) + 60;
            float offsetY = (UnityEngine.Screen.height / 2) - 175;
            // Screen.width / 2 and this difference use integer division before being stored as
            // floats.
            float tempX = offsetX - (1136 - UnityEngine.Screen.width) / 2;
            float tempY = offsetY - (640 - UnityEngine.Screen.height) / 2;
            UnityEngine.Vector3 pos = UnityEngine.Input.mousePosition - new UnityEngine.Vector3(tempX, tempY, 0);


            // The widths listed below replace the default and also subtract a term that grows with
            // the mouse's distance from the right and top edges. At 1920 that term is 2/5 of the
            // distance.
            if (UnityEngine.Screen.width == 2048)
            {
                offsetX = (UnityEngine.Screen.width / 2) + 520;
                offsetY = (UnityEngine.Screen.height / 2) + 265;
                tempX = offsetX - (2048 - UnityEngine.Screen.width) / 2;
                tempY = offsetY - (1536 - UnityEngine.Screen.height) / 2;
                pos = UnityEngine.Input.mousePosition - new UnityEngine.Vector3(tempX - (2048 - UnityEngine.Input.mousePosition.x) * 1 / 2, tempY - (1536 - UnityEngine.Input.mousePosition.y) * 1.0f / 2, 0);
            }
            else if (UnityEngine.Screen.width == 1920)
            {
                offsetX = (UnityEngine.Screen.width / 2)  + 450;
                offsetY = (UnityEngine.Screen.height / 2) + 15;
                tempX = offsetX - (1920 - UnityEngine.Screen.width) / 2;
                tempY = offsetY - (1080 - UnityEngine.Screen.height) / 2;
                pos = UnityEngine.Input.mousePosition - new UnityEngine.Vector3(tempX - (1920 - UnityEngine.Input.mousePosition.x) * 2 / 5, tempY - (1080 - UnityEngine.Input.mousePosition.y) * 2 / 5, 0);
            }
            else if (UnityEngine.Screen.width == 1334)
            {
                offsetX = (UnityEngine.Screen.width / 2) + 165;
                offsetY = (UnityEngine.Screen.height / 2) - 130;
                tempX = offsetX - (1334 - UnityEngine.Screen.width) / 2;
                tempY = offsetY - (750 - UnityEngine.Screen.height) / 2;
                pos = UnityEngine.Input.mousePosition - new UnityEngine.Vector3(tempX - (1334 - UnityEngine.Input.mousePosition.x) * 1 / 8, tempY - (750 - UnityEngine.Input.mousePosition.y) * 1.0f / 8, 0);
            }
            else if (UnityEngine.Screen.width == 1280)
            {
                offsetX = (UnityEngine.Screen.width / 2) + 138;
                offsetY = (UnityEngine.Screen.height / 2) - 142;
                tempX = offsetX - (1280 - UnityEngine.Screen.width) / 2;
                tempY = offsetY - (720 - UnityEngine.Screen.height) / 2;
                pos = UnityEngine.Input.mousePosition - new UnityEngine.Vector3(tempX - (1280 - UnityEngine.Input.mousePosition.x) * 1 / 10, tempY - (720 - UnityEngine.Input.mousePosition.y) * 1.0f / 10, 0);
            }
            else if (UnityEngine.Screen.width == 2560)
            {
                offsetX = (UnityEngine.Screen.width / 2) + 770;
                offsetY = (UnityEngine.Screen.height / 2) + 200;
                tempX = offsetX - (2560 - UnityEngine.Screen.width) / 2;
                tempY = offsetY - (1440 - UnityEngine.Screen.height) / 2;
                pos = UnityEngine.Input.mousePosition - new UnityEngine.Vector3(tempX - (2560 - UnityEngine.Input.mousePosition.x) * 5 / 9, tempY - (1440 - UnityEngine.Input.mousePosition.y) * 5.0f / 9, 0);
            }

            UnityEngine.Ray cameraRay = cameraMini.ScreenPointToRay(pos);
            UnityEngine.RaycastHit[] hits = new UnityEngine.RaycastHit[0];
            hits = UnityEngine.Physics.RaycastAll(cameraRay);
            LJDungeonsBattle battle = LJBattle.Instance as LJDungeonsBattle;
            for (int i = 0; i < hits.Length; i++)
            {
                if (hits[i].transform.name.Contains(CellName))
                {
                    LJBhvMazeCell cell = hits[i].transform.gameObject.GetComponent<LJBhvMazeCell>();
                    if (cell != null)
                    {
                        //check cell id is valid
                        for (int j = 0; j < battle.GetMazeLogic().mBuild.GameCellInfos.Length; j++)
                        {
                            GameCellInfo gameCellInfo = battle.GetMazeLogic().mBuild.GameCellInfos[j];
                            if (gameCellInfo != null && gameCellInfo.CellID == cell.CellID)
                            {
                                return gameCellInfo;
                            }
                        }
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Big is scale 1.0 with an anchor offset of (-200, -200); small is scale 0.5 with (-102,
        /// -102).
        /// </summary>
        private void SetMapSize(bool isBigSize)
        {
            if (isBigSize)
            {
                _goMap.transform.localScale = new UnityEngine.Vector3(MapSizeBig, MapSizeBig, MapSizeBig);
                _anchor.pixelOffset = new UnityEngine.Vector2(-200.0f, -200.0f);
            }
            else
            {
                _goMap.transform.localScale = new UnityEngine.Vector3(MapSizeSmall, MapSizeSmall, MapSizeSmall);
                _anchor.pixelOffset = new UnityEngine.Vector2(-102.0f, -102.0f);
            }
        }

        private const float MapSizeBig = 1.0f;
        private const float MapSizeSmall = 0.5f;

        private UnityEngine.GameObject _goMap;
        private LJUILabel _labelMonster;
        private LJUILabel _labelBox;
        private LJUILabel _labelStep;
        private LJUILabel _labelBuyStep;
        private LJUIButton _btnMap;
        private LJUIButton _btnPause;
        private UIAnchor _anchor;
        private LJUIToggleButton _tooggleAccFight;

        private LJDtMazeLogic _maze;
        private LJDtPlayerMe _playerMe;

        private bool _mapIsBigSize;
        private int _numMonster;
        private int _numBox;
        private int _numStepFree;
        private int _numStepDiamond;
        private int _numMonsterTotal;
        private int _numBoxTotal;

        /// <summary>
        /// _FlashTime accumulates toward _WaitFlashTime while _isFlash is true, and OnClickBtnMap
        /// refuses moves during that time.
        /// </summary>
        private bool _isFlash;
        /// <summary>
        /// Set by a flash to an unpassed cell's parent; _CellDir holds the step direction that the
        /// flash result handler replays.
        /// </summary>
        private bool _isNeedWalk;
        private float _WaitFlashTime = 2.2f;
        private float _FlashTime;
        private LJMazeDirection _CellDir;
    }


    /// <summary>
    /// Pause panel. Continue only hides it. Exit hides it and then ends the fight with StayCity.
    /// The voice toggle writes both the saved setting and the sound flag.
    /// </summary>
    public class LJUIPanelMazeWalkPause : LJUIPanel
    {
        public LJUIPanelMazeWalkPause(int id)
            : base(id)
        {
        }

        public override void IntialValues()
        {
			LJUIButton _btnExit = FindWidget<LJUIButton>("LJUIButtonBack");
			LJUIButton _btnContinue = FindWidget<LJUIButton>("LJUIButtonContinue");
            _toggleVoice = FindWidget<LJUIToggleButton>("LJUIButtonVoice");

            _btnExit.AddMsgHandler(OnClickBtnQuit);
            _btnContinue.AddMsgHandler(OnClickBtnGoOn);
            _toggleVoice.AddMsgHandler(OnClickBtnVoice);
        }

        public override void OnPanelShow()
        {
            // Syncs the toggle with the saved voice setting on every show.
            _toggleVoice.SetToggleState(LJPlayerSetting.Instance.ToggleVoice);
        }

        public override void Destroy()
        {
            // Destruction is deferred through delayDestroy while the scale animation is
            // unfinished, as in the walk panel.
            if (!this.isScaleDone)
            {
                this.delayDestroy = true;
                return;
            }
            _toggleVoice = null;
            base.Destroy();
        }

        private void OnDataQuery(LJData data)
        {
        }

        private void FillData()
        {
        }

        private void OnClickBtnQuit(object obj)
        {
            LJUIUtils.Instance.HidePanel(LJUIGlobal.IdUIMazePause);

            // The pause panel is hidden before the fight end is requested.
            LJUIHelperFight.Instance.OnFightEnd(LJFightEndAction.StayCity);
        }

        private void OnClickBtnGoOn(object obj)
        {
            LJUIUtils.Instance.HidePanel(LJUIGlobal.IdUIMazePause);
        }

        private void OnClickBtnVoice(object obj)
        {
            // The toggle state is written to both places, so the saved preference and the live
            // sound switch always agree after a click.
            bool state = _toggleVoice.GetToggleState();
            LJPlayerSetting.Instance.ToggleVoice=state;
            LJSound.SoundOn = state;
        }

        private LJUIToggleButton _toggleVoice;
    }
}
