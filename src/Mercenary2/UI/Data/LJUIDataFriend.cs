namespace Cymevel.Mercenary2.UI.Data
{
    /// <summary>
    /// The player a friend request is about, handed from the chat profile to the friend screens.
    /// </summary>
    public class LJUIDataFriend : LJUIData
    {
        public string CharId;
        public int IconId;
        public short Level;
        public string Name;
        public bool IsVip;

        private static LJUIDataFriend handler = null;

        public static LJUIDataFriend Instance
        {
            get
            {
                if (handler != null && handler.IsDispose)
                {
                    handler = null;
                }
                if (handler == null)
                {
                    handler = new LJUIDataFriend();
                }
                return handler;
            }
        }
    }
}
