/*
 * Offers four toggle buttons for choosing how many people, in steps of ten, take part in an
 * alliance battle, plus a Yes button that forwards its click as the OnClickBtnYes message.
 * IntialValues pairs each toggle with its label, then Filldata greys out and hides the choices
 * above the enrolled head count. The toggles act as a single choice: OnClickPeople clears every
 * other toggle and writes the chosen count, or zero, to the shared
 * LJUIDataAllianceBattle.Instance.People.
 */
using System.Collections.Generic;
using Cymevel.Mercenary2.UI.Show.Widget;
using Cymevel.Mercenary2.UI.Data;
using Cymevel.Mercenary2.UI;
using UnityEngine;
namespace Cymevel.Mercenary2.UI.Show.Panel
{
    public class LJUIPanelAllianceBattleNumber : LJUIPanel
    {
        private const string ItemName = "LJUIToggleGetStrength";
        private const int OperationNum = 4;
        public const string OnClickBtnYes = "OnClickBtnYes";
        /// <summary>
        /// Pairs one toggle with its count label; list index i holds the widgets whose names end in
        /// i+1.
        /// </summary>
        public class AllianceBattlePeople
        {
            public LJUIToggleButton _btngetstrength;
            public LJUILabel _people;
            public AllianceBattlePeople() { }
            public void Destroy()
            {
                _btngetstrength = null;
                _people = null;
            }

        }

        private LJUIButton _btnYes;
        private List<AllianceBattlePeople> GetStrength = new List<AllianceBattlePeople>();
        public LJUIPanelAllianceBattleNumber(int id) : base(id) { }

        public override void IntialValues()
        {
            _btnYes = FindWidget<LJUIButton>("LJUIButtonAllianceYes");
            _btnYes.AddMsgHandler(OnClickYes);
            // Widget names are numbered from 1, so entry 0 gets LJUIToggleGetStrength1 and
            // LJUILabelPeople10; OnClickPeople relies on this order to turn an index into a count.
            for (int i = 1; i <= OperationNum; ++i)
            {
                AllianceBattlePeople _gs = new AllianceBattlePeople();
                string strName = ItemName + i.ToString();
                _gs._btngetstrength = this.FindWidget<LJUIToggleButton>(strName);
                _gs._people = FindWidget<LJUILabel>("LJUILabelPeople" + i.ToString() + "0");
                _gs._btngetstrength.AddMsgHandler(OnClickPeople);
                GetStrength.Add(_gs);
            }
            Filldata();
        }
        public void Filldata()
        {
            // Whole tens enrolled decide how many options stay usable: with 25 enrolled, num is 2,
            // so entries 2 and 3 (counts 30 and 40) get a label at alpha 100/255 and a hidden
            // toggle. At 40 or more enrolled the loop does nothing.
            int num = LJUIDataAllianceBattle.Instance.EnrollPeople / 10;
            Color colour = Color.white;
            colour.a = 100.0f / 255.0f;
            for (int i = num; i < 4; ++i)
            {
                GetStrength[i]._people.SetColor(colour);
                GetStrength[i]._btngetstrength.Visible = false;
            }
        }
        public void OnClickYes(object data)
        {
            SendMessage(OnClickBtnYes);
        }
        public void OnClickPeople(object data)
        {
            // Buttons are matched by widget Name, not by reference. Example: toggling the third
            // button on sets People to 30; toggling it off sets 0.
            LJUIToggleButton _btngetstrength = data as LJUIToggleButton;

            for (int i = 0; i < 4; ++i)
            {
                if (_btngetstrength.Name != GetStrength[i]._btngetstrength.Name)
                {
                    GetStrength[i]._btngetstrength.SetToggleState(false);
                }
                else
                {
                    if (GetStrength[i]._btngetstrength.GetToggleState() == false)
                        LJUIDataAllianceBattle.Instance.People = 0;
                    else
                        LJUIDataAllianceBattle.Instance.People = (i + 1) * 10;


                }

            }
        }
        public override bool SetData(LJUIData data)
        {
            return true;
        }
        public override void Destroy()
        {
            // Entries are cleared before the scale check, so they are dropped even when
            // destruction is postponed; while scaling is not done only delayDestroy is set.
            for(int i=0;i<GetStrength.Count;i++)
            {
                GetStrength[i].Destroy();
            }
            if (!this.isScaleDone)
            {
                delayDestroy = true;
                return;
            }
            base.Destroy();
        }

    }



}
