/*
 * Plain holder of integer and string properties with public setters and no logic of its own;
 * nothing here checks ranges or keeps values consistent, so callers fill and read every field.
 */
namespace Cymevel.Mercenary2.UI.Data
{
  using Cymevel.Mercenary2.Data;
  using Cymevel.MercenarySoldier2.Protocols;

  public class LJClientTechnologyInfo
  {
    public LJClientTechnologyInfo() { }

    public int Id { get; set; }

    public int nIconID { get; set; }

    public string Name { get; set; }

    public int nLevel { get; set; }

    public int nStar { get; set; }

    public int nAttrValue { get; set; }

    public int nNextAddAttr { get; set; }

    public int nLevelAttr { get; set; }

    public int nBookCount { get; set; }

    public int nCurBookCount { get; set; }
  }
}
