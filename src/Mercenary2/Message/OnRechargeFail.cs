namespace Cymevel.Mercenary2.Message
{
    /// <summary>
    /// 充值失败处理关卡
    /// </summary>
    public delegate void OnRechargeFail();
}
