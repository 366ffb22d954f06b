/*
 * Registers the Lua wraps of six game classes on one Lua state; this must happen before any of
 * their objects are pushed.
 */
using LuaInterface;

public static class LuaBinder
{
    public static void Bind(LuaState L)
    {
        PanCameraWrap.Register(L);
        PetTexturePackerWrap.Register(L);
        PurchaseManagerWrap.Register(L);
        RaycasterFilerGuideWrap.Register(L);
        RoleSkinnedMeshCombineWrap.Register(L);
        RotateSelfWrap.Register(L);
    }
}
