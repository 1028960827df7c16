/*
 * Plain holder for four source strings: media, campaign, creative set and creative.
 */
namespace Brasanix
{
    public class BrasanixConversionData
    {
        public string source_media;
        public string source_campaign;
        public string source_creative_set;
        public string source_creative;
    }
}
