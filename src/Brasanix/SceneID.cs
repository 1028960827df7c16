namespace Brasanix
{
    // Token: 0x02000068 RID: 104
    public enum SceneID
    {
        // Token: 0x0400026F RID: 623
        GameManager,
        // Token: 0x04000270 RID: 624
        Gameplay,
        // Token: 0x04000271 RID: 625
        Home,
        // Token: 0x04000272 RID: 626
        Rate,
        // Token: 0x04000273 RID: 627
        Exit,
        // Token: 0x04000274 RID: 628
        GlobalUI,
        // Token: 0x04000275 RID: 629
        Shop,
        // Token: 0x04000276 RID: 630
        Settings,
        // Token: 0x04000277 RID: 631
        Result,
        // Token: 0x04000278 RID: 632
        BoxCollection,
        // Token: 0x04000279 RID: 633
        ChestRoom,
        // Token: 0x0400027A RID: 634
        Gift,
        // Token: 0x0400027B RID: 635
        Academy,
        // Token: 0x0400027C RID: 636
        AcademyGameplay,
        // Token: 0x0400027D RID: 637
        END
    }
}
