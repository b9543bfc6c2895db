/*
 * Fills the public fields of a type picked by metadata token with delegates built from methods
 * resolved by token in the same module; the static constructor sets that module before any binding
 * call can run.
 */
using System;
using System.Runtime.CompilerServices;
using System.Reflection;

namespace AssistantDataProvider.Runtime
{
  internal class DelegateFieldBinder
  {
    internal static Module ManifestModule;
    internal delegate void ObjectCallback(object o);

    [MethodImpl(MethodImplOptions.NoInlining)]
    internal static void BindDelegateFields(int typemdt)
    {
      // typemdt is added to the TypeDef token prefix 0x02000000, so 5 gives token 0x02000005.
      Type type = DelegateFieldBinder.ManifestModule.ResolveType(33554432 + typemdt);
      foreach (FieldInfo field in type.GetFields())
      {
        MethodInfo method = (MethodInfo) DelegateFieldBinder.ManifestModule.ResolveMethod(field.MetadataToken + 100663296);
        // The resolved type is also the delegate type; the null target means each field must be
        // static.
        field.SetValue((object) null, (object) (MulticastDelegate) Delegate.CreateDelegate(type, method));
      }
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    public DelegateFieldBinder() => sLCKKOw44rUtN8Yd7o.ddOIL0Kfy9oNLJVevW.iwxwWrlzkJIkw();

    [MethodImpl(MethodImplOptions.NoInlining)]
    static DelegateFieldBinder()
    {
      sLCKKOw44rUtN8Yd7o.ddOIL0Kfy9oNLJVevW.iwxwWrlzkJIkw();
      DelegateFieldBinder.ManifestModule = Type.GetTypeFromHandle(global::Runtime.MetadataTokenResolver.GetTypeHandle(33554565)).Assembly.ManifestModule;
    }
  }
}
