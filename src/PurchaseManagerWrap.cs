/*
 * Exposes PurchaseManager to Lua, including the IStoreListener callbacks, so Lua can call them
 * directly as well as the store. Register binds each method and the purchaseAction field by name,
 * with MonoBehaviour as the base. Each method callback checks the argument count, reads the
 * instance from slot 1 and the other arguments in order, calls the C# method and returns how many
 * values it pushed. Any exception becomes a Lua error through toluaL_exception.
 */
using System;
using LuaInterface;

public class PurchaseManagerWrap
{
    public static void Register(LuaState L)
    {
        L.BeginClass(typeof(PurchaseManager), typeof(UnityEngine.MonoBehaviour), null);
        L.RegFunction("OnInitialized", OnInitialized);
        L.RegFunction("OnInitializeFailed", OnInitializeFailed);
        L.RegFunction("ProcessPurchase", ProcessPurchase);
        L.RegFunction("OnPurchaseFailed", OnPurchaseFailed);
        L.RegFunction("OnPurchaseClicked", OnPurchaseClicked);
        L.RegFunction("__eq", op_Equality);
        L.RegFunction("__tostring", ToLua.op_ToString);
        L.RegVar("purchaseAction", get_purchaseAction, set_purchaseAction);
        L.EndClass();
    }

    [MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
    static int OnInitialized(IntPtr L)
    {
        try
        {
            // Takes three arguments: the instance, the store controller and the extension
            // provider.
            ToLua.CheckArgsCount(L, 3);
            PurchaseManager obj = (PurchaseManager)ToLua.CheckObject<PurchaseManager>(L, 1);
            UnityEngine.Purchasing.IStoreController arg0 = (UnityEngine.Purchasing.IStoreController)ToLua.CheckObject<UnityEngine.Purchasing.IStoreController>(L, 2);
            UnityEngine.Purchasing.IExtensionProvider arg1 = (UnityEngine.Purchasing.IExtensionProvider)ToLua.CheckObject<UnityEngine.Purchasing.IExtensionProvider>(L, 3);
            obj.OnInitialized(arg0, arg1);
            return 0;
        }
        catch (Exception e)
        {
            return LuaDLL.toluaL_exception(L, e);
        }
    }

    [MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
    static int OnInitializeFailed(IntPtr L)
    {
        try
        {
            ToLua.CheckArgsCount(L, 2);
            PurchaseManager obj = (PurchaseManager)ToLua.CheckObject<PurchaseManager>(L, 1);
            // Enums are fetched with the typed CheckObject overload and then cast.
            UnityEngine.Purchasing.InitializationFailureReason arg0 = (UnityEngine.Purchasing.InitializationFailureReason)ToLua.CheckObject(L, 2, typeof(UnityEngine.Purchasing.InitializationFailureReason));
            obj.OnInitializeFailed(arg0);
            return 0;
        }
        catch (Exception e)
        {
            return LuaDLL.toluaL_exception(L, e);
        }
    }

    [MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
    static int ProcessPurchase(IntPtr L)
    {
        try
        {
            ToLua.CheckArgsCount(L, 2);
            PurchaseManager obj = (PurchaseManager)ToLua.CheckObject<PurchaseManager>(L, 1);
            UnityEngine.Purchasing.PurchaseEventArgs arg0 = (UnityEngine.Purchasing.PurchaseEventArgs)ToLua.CheckObject<UnityEngine.Purchasing.PurchaseEventArgs>(L, 2);
            // The PurchaseProcessingResult enum is pushed back as the single return value.
            UnityEngine.Purchasing.PurchaseProcessingResult o = obj.ProcessPurchase(arg0);
            ToLua.Push(L, o);
            return 1;
        }
        catch (Exception e)
        {
            return LuaDLL.toluaL_exception(L, e);
        }
    }

    [MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
    static int OnPurchaseFailed(IntPtr L)
    {
        try
        {
            // Takes three arguments: the instance, the product and the failure reason.
            ToLua.CheckArgsCount(L, 3);
            PurchaseManager obj = (PurchaseManager)ToLua.CheckObject<PurchaseManager>(L, 1);
            UnityEngine.Purchasing.Product arg0 = (UnityEngine.Purchasing.Product)ToLua.CheckObject<UnityEngine.Purchasing.Product>(L, 2);
            UnityEngine.Purchasing.PurchaseFailureReason arg1 = (UnityEngine.Purchasing.PurchaseFailureReason)ToLua.CheckObject(L, 3, typeof(UnityEngine.Purchasing.PurchaseFailureReason));
            obj.OnPurchaseFailed(arg0, arg1);
            return 0;
        }
        catch (Exception e)
        {
            return LuaDLL.toluaL_exception(L, e);
        }
    }

    [MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
    static int OnPurchaseClicked(IntPtr L)
    {
        try
        {
            ToLua.CheckArgsCount(L, 3);
            PurchaseManager obj = (PurchaseManager)ToLua.CheckObject<PurchaseManager>(L, 1);
            string arg0 = ToLua.CheckString(L, 2);
            // CheckDelegate converts the Lua function in slot 3 into an Action<string>.
            System.Action<string> arg1 = (System.Action<string>)ToLua.CheckDelegate<System.Action<string>>(L, 3);
            obj.OnPurchaseClicked(arg0, arg1);
            return 0;
        }
        catch (Exception e)
        {
            return LuaDLL.toluaL_exception(L, e);
        }
    }

    [MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
    static int op_Equality(IntPtr L)
    {
        try
        {
            ToLua.CheckArgsCount(L, 2);
            UnityEngine.Object arg0 = (UnityEngine.Object)ToLua.ToObject(L, 1);
            UnityEngine.Object arg1 = (UnityEngine.Object)ToLua.ToObject(L, 2);
            // Compared as UnityEngine.Object, so Unity's equality rules apply, including a
            // destroyed object comparing equal to nil.
            bool o = arg0 == arg1;
            LuaDLL.lua_pushboolean(L, o);
            return 1;
        }
        catch (Exception e)
        {
            return LuaDLL.toluaL_exception(L, e);
        }
    }

    [MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
    static int get_purchaseAction(IntPtr L)
    {
        object o = null;

        try
        {
            // ToObject does not check the type; a nil or wrong value in slot 1 fails at the cast
            // or the member access and is reported with the nil-index message.
            o = ToLua.ToObject(L, 1);
            PurchaseManager obj = (PurchaseManager)o;
            System.Action<string> ret = obj.purchaseAction;
            ToLua.Push(L, ret);
            return 1;
        }
        catch (Exception e)
        {
            return LuaDLL.toluaL_exception(L, e, o, "attempt to index purchaseAction on a nil value");
        }
    }

    [MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
    static int set_purchaseAction(IntPtr L)
    {
        object o = null;

        try
        {
            o = ToLua.ToObject(L, 1);
            PurchaseManager obj = (PurchaseManager)o;
            // Assigning here replaces any callback stored by OnPurchaseClicked.
            System.Action<string> arg0 = (System.Action<string>)ToLua.CheckDelegate<System.Action<string>>(L, 2);
            obj.purchaseAction = arg0;
            return 0;
        }
        catch (Exception e)
        {
            return LuaDLL.toluaL_exception(L, e, o, "attempt to index purchaseAction on a nil value");
        }
    }
}
