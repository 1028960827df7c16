namespace Brasanix
{
    // Token: 0x02000051 RID: 81
    public class BrasanixConversionData
    {
        // Token: 0x040001ED RID: 493
        public string source_media;
        // Token: 0x040001EE RID: 494
        public string source_campaign;
        // Token: 0x040001EF RID: 495
        public string source_creative_set;
        // Token: 0x040001F0 RID: 496
        public string source_creative;
    }
}
