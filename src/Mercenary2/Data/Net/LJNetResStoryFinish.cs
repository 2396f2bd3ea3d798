using Cymevel.MercenarySoldier2.Protocols;
using Cymevel.Mercenary2.Data;
using Cymevel.Mercenary2.Scene;
using Cymevel.Mercenary2.Message;
using Cymevel.Mercenary2.Message.ProtectedData;


namespace Cymevel.Mercenary2.Data.Net
{
    /// <summary>
    /// Handles the story finish reply.
    /// </summary>
    public class LJNetResStoryFinish : LJCharStoryFinishResultProtocol, LJINetResponse
    {
        #region 公共接口
        public LJProtocolCode ProtocolCode
        {
            get { return LJProtocolCode.LJCharStoryFinishResultCmd; }
        }
        public void ProcessMessage() 
        {
            LJDtStory.QPStoryRes data = new LJDtStory.QPStoryRes();
            // The whole reply is attached so the story module can read it.
            data.Res = this;

            // It goes to the story module as a query result, unlike most handlers here, which send
            // a change.
            LJGame.Instance.SendMessage(this, MsgTarget.Data, new LJMsgDtOpSetQueryResult(LJDataGlobal.IdDtStory, data));

            return;
        }
        #endregion
    }
}
