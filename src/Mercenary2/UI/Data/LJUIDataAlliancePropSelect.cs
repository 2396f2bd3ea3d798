/*
 * Keeps four prop-selection values in public fields on one lazily created shared instance;
 * Instance replaces the cached object once it reports IsDispose, so the values go back to 0 and
 * false after disposal.
 */
namespace Cymevel.Mercenary2.UI.Data
{
  public class LJUIDataAlliancePropSelect : LJUIData
  {
    public int PrepChoosePropIndex;

    public int AllianceWorldTeamIndex;

    public int PrepChoosePropQuality;

    public bool OpenFromPanelPropsSelect;

    private static LJUIDataAlliancePropSelect _handler = null;

    public LJUIDataAlliancePropSelect()
    {
    }

    public static LJUIDataAlliancePropSelect Instance
    {
      get
      {
        if ((LJUIDataAlliancePropSelect._handler != null) && LJUIDataAlliancePropSelect._handler.IsDispose)
        {
          LJUIDataAlliancePropSelect._handler = null;
        }
        if (LJUIDataAlliancePropSelect._handler == null)
        {
          LJUIDataAlliancePropSelect._handler = new LJUIDataAlliancePropSelect();
        }
        return LJUIDataAlliancePropSelect._handler;
      }
    }
  }
}
