/*
 * Bundles the cache path, key and target VDD passed along with a queued network download.
 */
namespace GarteRel
{
    public class CBdata
    {
        public string savepath = string.Empty;
        public string url = string.Empty;
        public VDD vdd;
    }
}
