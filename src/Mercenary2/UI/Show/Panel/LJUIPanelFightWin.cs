/*
 * Fills the victory panel in two stages: Show plays the win sound if the panel has one and, for
 * any fight but a resource fight, queries the PVE fight data for its end; OnDataQuery then writes
 * the answered star count and drops into widgets that IntialValues looked up once by name. The
 * quit and again buttons only raise their event strings through SendMessage. Destroy either puts
 * itself off by setting delayDestroy while isScaleDone is false, or drops every widget reference
 * and empties both lists before the base teardown.
 */
namespace Cymevel.Mercenary2.UI.Show.Panel
{
    using System.Collections.Generic;
    using Cymevel.Mercenary2.Data;
    using Cymevel.Mercenary2.Message;
    using Cymevel.Mercenary2.UI.Show.Widget;
    using Cymevel.Mercenary2.UI.Utils;

    /// <summary>
    /// Victory panel shown when a story or activity battle is won: the stars of the fight and its
    /// drops, from the fight's data; quit returns to the city, again to the fight's map.
    /// </summary>
    public class LJUIPanelFightWin : LJUIPanel
    {
        /// <summary>
        /// Sent through SendMessage by the quit and again buttons, so a handler must match these
        /// exact strings.
        /// </summary>
        public const string QuitBtnEvent = "QuitBtnEvent";
        public const string AgainBtnEvent = "AgainBtnEvent";
        /// <summary>
        /// Counts of star images and drop labels to look up; the widget names run from 1, so
        /// StarCount 3 finds LJUIImageStar1 to LJUIImageStar3.
        /// </summary>
        private const int StarCount = 3;
        private const int DropCount = 4;
        private LJUIButton _btnQuit;
        private LJUIButton _btnAgain;
        private LJUILabel _labelStar;
        private LJUISound _winSound;
        private List<LJUIImage> _imgStars = new List<LJUIImage>();
        private List<LJUILabel> _labelDrops = new List<LJUILabel>();

        public LJUIPanelFightWin(int id) : base(id)
        {
        }

        public override void IntialValues()
        {
            _btnQuit = FindWidget<LJUIButton>("LJUIButtonQuit");
            _btnAgain = FindWidget<LJUIButton>("LJUIButtonAgain");
            _labelStar = FindWidget<LJUILabel>("LJUILabelStar");
            // Only the win sound is checked for null before use in Show; the other widgets are
            // used without a check.
            _winSound = FindWidget<LJUISound>("LJUIWinSound", null, true);
            for (int i = 1; i <= StarCount; i++)
            {
                _imgStars.Add(FindWidget<LJUIImage>("LJUIImageStar" + i));
            }
            for (int i = 1; i <= DropCount; i++)
            {
                _labelDrops.Add(FindWidget<LJUILabel>("LJUILabelDrop" + i));
            }
            _btnQuit.AddMsgHandler(obj => SendMessage(QuitBtnEvent));
            _btnAgain.AddMsgHandler(obj => SendMessage(AgainBtnEvent));
        }

        public override bool Show(LJMsgUIShow.MsgArg arg)
        {
            if (!base.Show(arg))
            {
                return false;
            }
            if (_winSound != null)
            {
                _winSound.Play();
            }
            // A resource fight has no PvE end: asking for one would send it.
            if (LJUIHelperFight.Instance.FightType != LJFightType.ResourceFight)
            {
                LJGame.Instance.SendMessage(this, MsgTarget.Data, new LJMsgDtQuery(LJDataGlobal.IdDtPVEFight, OnDataQuery, new LJDtPVEFight.QPEnd()));
            }
            return true;
        }

        /// <summary>
        /// The stars the fight's end answered and the goods its waves dropped.
        /// </summary>
        private void OnDataQuery(LJData data)
        {
            LJDtPVEFight fight = data as LJDtPVEFight;
            // Destroy clears _labelStar, so an answer that arrives after teardown is dropped here.
            if (fight == null || _labelStar == null)
            {
                return;
            }
            _labelStar.SetText(fight.StarCount.ToString());
            for (int i = 0; i < _imgStars.Count; i++)
            {
                // Shows the first StarCount images: with 2 stars, images 0 and 1 show and image 2
                // hides; any count of 3 or more shows all three.
                _imgStars[i].Visible = i < fight.StarCount;
            }
            List<LJDtDropGood> drops = fight.DropGoods;
            for (int i = 0; i < _labelDrops.Count; i++)
            {
                string text = string.Empty;
                // Labels past the last drop get an empty string, which clears text left from an
                // earlier show; drops past the fourth are not shown.
                if (i < drops.Count)
                {
                    LJDtPItemTab item = drops[i].Type == DropGoodTypeEnum.Item ? LJUIUtils.Instance.GetItemTab(drops[i].TabId) : null;
                    LJDtEquipTab equip = drops[i].Type == DropGoodTypeEnum.Equipment ? LJUIUtils.Instance.GetEquipTab(drops[i].TabId) : null;
                    // The name key comes from the item or equipment table, by the drop's type;
                    // when neither table has the TabId, the id itself is used, and it still goes
                    // through GetString as a key.
                    string name = item != null ? item.Name : equip != null ? equip.Name : drops[i].TabId.ToString();
                    text = LJUIUtils.Instance.GetString(name) + " x" + drops[i].Count;
                }
                _labelDrops[i].SetText(text);
            }
        }

        public override void Destroy()
        {
            // While the opening scale is not done, teardown is put off by flagging delayDestroy
            // and returning; the code below runs only on a call made once isScaleDone is true.
            if (!isScaleDone)
            {
                delayDestroy = true;
                return;
            }
            _btnQuit = null;
            _btnAgain = null;
            _labelStar = null;
            _winSound = null;
            _imgStars.Clear();
            _labelDrops.Clear();
            base.Destroy();
        }
    }
}
