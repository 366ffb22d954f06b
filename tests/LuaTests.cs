/*
 * Binds the game's types into a LuaState and runs one Lua chunk against a live PanCamera and
 * PurchaseManager, then checks from C# that Lua's property write and method call reached them.
 */
using LuaInterface;
using UnityEngine;
using UnityEngine.Purchasing;
using Xunit;

public class LuaTests : Scene
{
    [Fact]
    public void LuaReachesTheRegisteredFunctionsAndVars()
    {
        var camera = Make<Camera>("Main Camera", new Vector3(10, 60, 100));
        var pan = camera.gameObject.AddComponent<PanCamera>();
        var store = Make<PurchaseManager>("store");
        Frame();
        // The chunk expects the purchase to call back with gold_60 while this flag is on; the flag
        // is static, so finally turns it off for later tests.
        UnityPurchasing.PaysPurchases = true;

        using var lua = new LuaState();
        LuaBinder.Bind(lua);
        lua["cam"] = pan;
        lua["store"] = store;
        try
        {
            // The pcall lines expect the binder to reject a string where a Vector3 or a boolean is
            // due, with the exact error text.
            lua.DoString(@"
                assert(cam.canMove == false)
                cam.canMove = true
                cam:SetCameraPosition({ x = 1, y = 2, z = 3 })
                assert(PetTexturePacker.PackTextures(nil, {}, {}, 64, 64) == false)
                store:OnPurchaseClicked('gold_60', function(id) bought = id end)
                assert(bought == 'gold_60')
                local ok, err = pcall(cam.SetCameraPosition, cam, 'here')
                assert(not ok and err == 'bad argument #2 (Vector3 expected, got string)', err)
                ok, err = pcall(function() cam.canMove = 'yes' end)
                assert(not ok and err:find('bad argument #2 %(boolean expected, got string%)'), err)");
        }
        finally
        {
            UnityPurchasing.PaysPurchases = false;
        }

        Assert.True(pan.canMove);
        Assert.Equal(new Vector3(1, 2, 3), camera.transform.position);
    }
}
