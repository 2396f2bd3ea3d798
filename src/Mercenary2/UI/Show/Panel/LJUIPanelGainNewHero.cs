/*
 * Shows the screen for a newly obtained hero. SetData releases the previous model and voice, moves
 * the panel to z -1000, clones a scene effect and starts a 1.8 second timer. When the timer fires,
 * DelayShowModel reveals the info area, fills the name, description, stars and profession icon
 * from LJUIDataGainNewHero, and starts loading the model and voice. Once loaded, the model is
 * attached, scaled and animated, and the voice plays. Show installs a dialog callback that toggles
 * the model. Hide removes that callback, unloads the model and sound, destroys the cloned effect
 * and clears the timers.
 */
using UnityEngine;
using Cymevel.Mercenary2.Data;
using Cymevel.Mercenary2.UI.Data;
using Cymevel.Mercenary2.UI.Show.Widget;
using Cymevel.Mercenary2.Character.UI;
using Cymevel.Mercenary2.Character;
using Cymevel.Mercenary2.Sound;

using Cymevel.Mercenary2.UI;
using Cymevel.Mercenary2.UI.Logic;
using Cymevel.Mercenary2.UI.Utils;

namespace Cymevel.Mercenary2.UI.Show.Panel
{
    public class LJUIPanelGainNewHero : LJUIPanel
    {
        LJUILabel desLabel;
        LJUILabel nameLabel;
        LJUIImage brainImage;
        LJUIImage quickImage;
        LJUIImage strengthImage;
        LJUIButton backBtn;
        LJUIButton okBtn;
        LJUICharacter modelEntity;
        GameObject cpEffectObj;
        /// <summary>
        /// Slots hold LJUIX1 to LJUIX5; SetDesc shows the first InitStar of them.
        /// </summary>
        LJUIImage[] starsImage = new LJUIImage[5];
        /// <summary>
        /// Holds win_1 to win_3; at most one is active, chosen by InitStar 1 to 3.
        /// </summary>
        GameObject[] starsGo = new GameObject[3];
        LJUISound effectSound;
        Transform infoTran;
        LJSound vicSound;

        LJUILabel dbDescLabel;

        public LJUIPanelGainNewHero(int id)
            : base(id)
        {
        }
        /// <summary>
        /// -1 means no pending delay timer; DelayShowModel resets it after it fires.
        /// </summary>
        int delayTimerId = -1;
        public override void IntialValues()
        {
            brainImage = FindWidget<LJUIImage>("LJUIImageBrains");
            quickImage = FindWidget<LJUIImage>("LJUIImageQuick");
            strengthImage = FindWidget<LJUIImage>("LJUIImageStrength");

            nameLabel = FindWidget<LJUILabel>("LJUILabelHeroName");
            desLabel = FindWidget<LJUILabel>("LJUILabelDesc");

            okBtn = FindWidget<LJUIButton>("LJUIButtonOk");
            backBtn = FindWidget<LJUIButton>("BackButton");

            // effectTran is static, so the scene lookup by name runs only while it is unset and is
            // shared by every instance. The template is then hidden, and only its clones are
            // shown.
            if (effectTran == null)
            {
                effectTran = GameObject.Find("TX_Choukascene").transform;
            }
            dbDescLabel = FindWidget<LJUILabel>("LJUILabelHeroExplain");
            UIUtils.SetActive(effectTran.gameObject, false);

            effectSound = FindWidget<LJUISound>("LJUISkillUp");

            // Widget names start at 1, so the name with index i fills slot i - 1; for example
            // LJUIX1 goes to slot 0.
            for (int i = 1; i <= starsImage.Length; i++)
            {
                starsImage[i - 1] = FindWidget<LJUIImage>("LJUIX" + i);
            }
            for (int i = 1; i <= starsGo.Length; i++)
            {
                // All three start inactive; SetDesc turns on at most one.
                starsGo[i - 1] = FindChild("win_" + i, cachedTransform).gameObject;
                starsGo[i - 1].SetActive(false);
            }

            infoTran = FindChild("Info", cachedTransform);

            okBtn.AddMsgHandler(OnOkBtnClick);
            backBtn.AddMsgHandler(OnBackBtnClick);

            SetPanelDepth(207);

            // The large collider lets taps over most of the panel reach OnBackBtnClick, which
            // replays the victory animation.
            backBtn.SetColliderSize(new Vector2(2000, 2000));
        }


        private static Transform effectTran = null;

        void OnOkBtnClick(object obj)
        {
            SendMessage(LJUIPanel.CloseBtnClickEvent);
        }

        /// <summary>
        /// Makes a new character for each call, which relies on IntialUI having unloaded the
        /// previous one. The voice loads only when HeroTab is set, but OnModelOk also reads
        /// HeroTab, so HeroTab must be set before any model finishes loading.
        /// </summary>
        void SetModel(int modelId)
        {
            modelEntity = new LJUICharacter();
            modelEntity.Load(modelId, OnModelOk);
            if (LJUIDataGainNewHero.Instance.HeroTab != null)
            {
                vicSound = new LJSound();
                vicSound.Load(LJUIDataGainNewHero.Instance.HeroTab.ChooseVoice, OnSoundOk);
            }
        }

        void OnModelOk()
        {
            // The model goes under BindPoint with its position reset to the bind point. The scale
            // is uniform from CityHeroZoom; for example, a zoom of 1.5 gives (1.5, 1.5, 1.5).
            AddChild("BindPoint", modelEntity.GameObj.transform);
            float scale = LJUIDataGainNewHero.Instance.HeroTab.CityHeroZoom;
            modelEntity.GameObj.transform.localScale = new Vector3(scale, scale, scale);
            modelEntity.GameObj.transform.localPosition = Vector3.zero;
            modelEntity.GameObj.AddComponent<UIModelRotateCtrl>();
            UIUtils.ClearTranformCollider(modelEntity.GameObj.transform, false);
            UIUtils.SetActive(modelEntity.GameObj, true);
            effectSound.Play();

            // Victory plays once and stand is queued after it, so the model rests in stand.
            PlayAnimation("animation", "victory", WrapMode.Once);
            PlayeAnimationQueued("animation", "stand");
        }

        /// <summary>
        /// Runs from SetData before a new hero is shown. It releases the previous model and voice
        /// and hides the info area until the delay timer shows it again. The pass box state it
        /// turns off is turned back on in Destroy.
        /// </summary>
        void IntialUI()
        {
            LJUIDataFight.Instance.PveFightPassBoxState(false);

            if (modelEntity != null)
            {
                modelEntity.Unload();
            }
            modelEntity = null;
            if (vicSound != null)
            {
                vicSound.Unload(false);
            }
            vicSound = null;

            UIUtils.SetActive(infoTran.gameObject, false);
        }

        void OnSoundOk()
        {
            // Nothing plays when vicSound has been cleared by IntialUI or Hide before its load
            // finished.
            if (vicSound != null)
            {
                vicSound.Play();
            }
        }
        public override bool SetData(LJUIData data)
        {
            if (base.SetData(data))
            {
                // Only z changes, to -1000; x and y keep their current values.
                cachedTransform.localPosition = new Vector3(cachedTransform.localPosition.x, cachedTransform.localPosition.y, -1000);
                this.IntialUI();
                // For data of any other type, no timer or effect starts, but the panel is still
                // made visible.
                if (data is LJUIDataGainNewHero)
                {
                    LJUIDataGainNewHero heroData = (LJUIDataGainNewHero)data;
                    delayTimerId = SetTimer(1.8f, DelayShowModel, false);

                    // The clone copies the template's parent, world position and local scale and
                    // is then activated; Hide destroys it.
                    cpEffectObj = (GameObject)GameObject.Instantiate(effectTran.gameObject);
                    cpEffectObj.transform.parent = effectTran.parent;
                    cpEffectObj.transform.position = effectTran.position;
                    cpEffectObj.transform.localScale = effectTran.localScale;
                    UIUtils.SetActive(cpEffectObj, true);

                }
                SetVisible(true);
                return true;
            }
            return false;
        }

        /// <summary>
        /// Reads the singleton LJUIDataGainNewHero.Instance, not the data passed to SetData. It
        /// cancels its own timer and resets the id once it has run.
        /// </summary>
        void DelayShowModel(object obj)
        {
            UIUtils.SetActive(infoTran.gameObject, true);
            LJUIDataGainNewHero heroData = LJUIDataGainNewHero.Instance;
            SetModel(heroData.ModelId);
            SetCamp(heroData.Camp);
            SetDesc(heroData.Name);
            SetHeroType(heroData.HeroType);

            this.CancelTimer(delayTimerId);
            delayTimerId = -1;
        }
        /// <summary>
        /// Each of the three listed types shows exactly one icon; any other value leaves the icons
        /// as they were.
        /// </summary>
        void SetHeroType(ProfessionTypeEnum type)
        {
            if (type == ProfessionTypeEnum.Agility)
            {
                brainImage.SetVisible(false);
                quickImage.SetVisible(true);
                strengthImage.SetVisible(false);
            }
            else if (type == ProfessionTypeEnum.Intelligence)
            {
                brainImage.SetVisible(true);
                quickImage.SetVisible(false);
                strengthImage.SetVisible(false);
            }
            else if (type == ProfessionTypeEnum.Strength)
            {
                brainImage.SetVisible(false);
                quickImage.SetVisible(false);
                strengthImage.SetVisible(true);
            }
        }
        void SetCamp(byte camp)
        {

        }
        void SetDesc(string name)
        {
            nameLabel.SetTextByKeyWord(name);
            nameLabel.SetVisible(true);
            dbDescLabel.SetTextByKeyWord(LJUIDataGainNewHero.Instance.HeroTab.Desc);
            // For example, InitStar 3 shows LJUIX1 to LJUIX3 and hides LJUIX4 and LJUIX5.
            for (int i = 0; i < starsImage.Length; i++)
            {
                if (i < LJUIDataGainNewHero.Instance.HeroTab.InitStar)
                {
                    starsImage[i].SetVisible(true);
                }
                else
                {
                    starsImage[i].SetVisible(false);
                }
            }

            for (int i = 0; i < starsGo.Length; i++)
            {
                starsGo[i].SetActive(false);
            }
            // Only values 1 to 3 map to an object; InitStar 3 turns on win_3 at index 2, and other
            // values leave all of them off.
            if (LJUIDataGainNewHero.Instance.HeroTab.InitStar >= 1 && LJUIDataGainNewHero.Instance.HeroTab.InitStar <= 3)
            {
                starsGo[LJUIDataGainNewHero.Instance.HeroTab.InitStar - 1].SetActive(true);
            }

            // The conversion line appears only when the flag is set, the list exists and it
            // contains this hero. Its argument is the localized name and the fragment count joined
            // by a comma.
            if (LJUIDataGainNewHero.Instance.IsChangeToHeroFrag
                    && LJUIDataGainNewHero.Instance.ChangeFragHeroIds != null
                    && LJUIDataGainNewHero.Instance.ChangeFragHeroIds.Contains(LJUIDataGainNewHero.Instance.HeroId))
            {
                desLabel.SetVisible(true);
                desLabel.SetTextByKeyWord("ChangeToSoul", LJUIUtils.Instance.GetString(name) + "," + LJUIDataGainNewHero.Instance.ChangeToHeroFragNum.ToString());
            }
            else
            {
                desLabel.SetVisible(false);
            }
        }
        /// <summary>
        /// Releases what SetData and the timer created. ClearAllTimer also drops a pending
        /// DelayShowModel, so no model loads after hiding. The dialog callback installed by Show is
        /// removed here.
        /// </summary>
        public override void Hide()
        {
            base.Hide();
            if (modelEntity != null)
            {
                modelEntity.Unload();
            }
            modelEntity = null;
            if (vicSound != null)
            {
                vicSound.Unload(false);
            }
            vicSound = null;

            if (cpEffectObj != null)
            {
                GameObject.DestroyImmediate(cpEffectObj);
            }
            ClearAllTimer();
            LJUIDataDialog.Instance.OnDialgShow = null;
        }
        public override bool Show(Message.LJMsgUIShow.MsgArg arg)
        {
            if (base.Show(arg))
            {
                // While the panel is shown, dialogs report through OnDialogShow so the model can
                // be hidden behind them.
                LJUIDataDialog.Instance.OnDialgShow = OnDialogShow;
                return true;
            }
            return false;
        }
        void OnBackBtnClick(object obj)
        {
            // Animation replays only after the model has loaded and has a game object.
            if (modelEntity != null && modelEntity.GameObj != null)
            {
                PlayAnimation("animation", "victory", WrapMode.Once);
                PlayeAnimationQueued("animation", "stand");
            }


        }

        void OnDialogShow(object obj)
        {
            // A bool payload of true hides the model and false shows it; non-bool payloads, or no
            // model, are ignored.
            if ((obj is bool) && modelEntity != null)
            {
                bool isFromFight = (bool)obj;
                if (modelEntity != null)
                {
                    if (isFromFight)
                    {
                        UIUtils.SetActive(modelEntity.GameObj, false);
                    }
                    else
                    {
                        UIUtils.SetActive(modelEntity.GameObj, true);
                    }
                }
            }
        }

        public override void Destroy()
        {
            // Until the scale animation is done, the destroy is deferred by setting delayDestroy,
            // and nothing is released yet.
            if (!isScaleDone)
            {
                delayDestroy = true;
                return;
            }
            desLabel = null;
            nameLabel = null;
            brainImage = null;
            quickImage = null;
            strengthImage = null;
            backBtn = null;
            okBtn = null;
            if (modelEntity != null)
            {
                modelEntity.Unload();
            }
            modelEntity = null;
            cpEffectObj = null;
            if (effectSound != null)
            {
                effectSound.Destory();
            }
            effectSound = null;
            delayTimerId = -1;
            infoTran = null;
            vicSound = null;
            dbDescLabel = null;
            starsImage = null;
            starsGo = null;
            // Restores the pass box state that IntialUI turned off.
            LJUIDataFight.Instance.PveFightPassBoxState(true);
            base.Destroy();
        }
    }
}
