/*
 * Scene identifiers; END sits last, so its value, 14, equals the count of entries before it.
 */
namespace Brasanix
{
    public enum SceneID
    {
        GameManager,
        Gameplay,
        Home,
        Rate,
        Exit,
        GlobalUI,
        Shop,
        Settings,
        Result,
        BoxCollection,
        ChestRoom,
        Gift,
        Academy,
        AcademyGameplay,
        END
    }
}
