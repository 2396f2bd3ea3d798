namespace Cymevel.Mercenary2.Data.ProtectedData
{
    public class LJPDtTaskDailyCfg : LJDtTaskDailyCfg
    {
    }
}
