using Cymevel.MercenarySoldier2.Protocols;


namespace Cymevel.Mercenary2.Data
{
}
