using System.Collections.Generic;

namespace Cymevel.Mercenary2.Resource.Internal
{
    /// <summary>
    /// One row of the resource index (CResource): where resource Id lives under Resources, its
    /// packet and its version.
    /// </summary>
    public class LJResTab
    {
        public int Id { get; set; }
        public string Path { get; set; }
        public int PacketId { get; set; }
        public int VersionNum { get; set; }
    }

    /// <summary>
    /// The resource index (CResource.txt): line 1 a comment, line 2 the column names (Id, Path,
    /// PacketId, VersionNum), then one tab-separated row per resource.
    /// </summary>
    public class LJResInfo
    {
        private Dictionary<int, LJResTab> resTabs = new Dictionary<int, LJResTab>();

        public void Load(string text)
        {
            resTabs.Clear();
            foreach (Dictionary<string, string> row in LJResTable.Read(text))
            {
                LJResTab tab = new LJResTab();
                tab.Id = LJResTable.GetInt(row, "Id");
                tab.Path = LJResTable.GetString(row, "Path");
                tab.PacketId = LJResTable.GetInt(row, "PacketId");
                tab.VersionNum = LJResTable.GetInt(row, "VersionNum");
                resTabs[tab.Id] = tab;
            }
        }

        public Dictionary<int, LJResTab> GetResTabs()
        {
            return resTabs;
        }
    }

    /// <summary>
    /// One row of the packet list (CPacket): packet Id, its kind and its name.
    /// </summary>
    public class LJPacketTab
    {
        public int Id { get; set; }
        public ResPackTypeEnum Type { get; set; }
        public string Name { get; set; }
    }

    /// <summary>
    /// The packet list (CPacket.txt), same layout as the resource index with columns Id, Type,
    /// Name.
    /// </summary>
    public class LJResPacketInfo
    {
        private Dictionary<int, LJPacketTab> packetTabs = new Dictionary<int, LJPacketTab>();

        public void Load(string text)
        {
            packetTabs.Clear();
            foreach (Dictionary<string, string> row in LJResTable.Read(text))
            {
                LJPacketTab tab = new LJPacketTab();
                tab.Id = LJResTable.GetInt(row, "Id");
                tab.Type = (ResPackTypeEnum)LJResTable.GetInt(row, "Type");
                tab.Name = LJResTable.GetString(row, "Name");
                packetTabs[tab.Id] = tab;
            }
        }

        public LJPacketTab GetPacketTab(int id)
        {
            LJPacketTab tab;
            packetTabs.TryGetValue(id, out tab);
            return tab;
        }
    }

    /// <summary>
    /// Reads the tab-separated resource lists into rows keyed by column name.
    /// </summary>
    internal static class LJResTable
    {
        public static List<Dictionary<string, string>> Read(string text)
        {
            List<Dictionary<string, string>> rows = new List<Dictionary<string, string>>();
            if (string.IsNullOrEmpty(text))
            {
                return rows;
            }
            string[] lines = text.Replace("\r", string.Empty).Split('\n');
            if (lines.Length < 2)
            {
                return rows;
            }
            string[] titles = lines[1].Split('\t');
            for (int i = 2; i < lines.Length; i++)
            {
                if (lines[i].Length == 0)
                {
                    continue;
                }
                string[] cells = lines[i].Split('\t');
                Dictionary<string, string> row = new Dictionary<string, string>();
                for (int c = 0; c < titles.Length && c < cells.Length; c++)
                {
                    row[titles[c]] = cells[c];
                }
                rows.Add(row);
            }
            return rows;
        }

        public static string GetString(Dictionary<string, string> row, string name)
        {
            string value;
            return row.TryGetValue(name, out value) ? value : string.Empty;
        }

        public static int GetInt(Dictionary<string, string> row, string name)
        {
            int value;
            int.TryParse(GetString(row, name), out value);
            return value;
        }
    }
}
