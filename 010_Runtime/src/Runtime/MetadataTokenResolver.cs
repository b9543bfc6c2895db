/*
 * Resolves integer metadata tokens to runtime type and field handles against the first module of
 * this class's assembly.
 */
using System;
using System.Runtime.CompilerServices;

namespace Runtime
{
	internal class MetadataTokenResolver
	{
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static RuntimeTypeHandle GetTypeHandle(int token)
		{
			return Module.GetRuntimeTypeHandleFromMetadataToken(token);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static RuntimeFieldHandle GetFieldHandle(int token)
		{
			return Module.GetRuntimeFieldHandleFromMetadataToken(token);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public MetadataTokenResolver()
		{
		}

		/// <summary>
		/// Read once when the class is initialized; both resolvers use it, so tokens must come from
		/// this module's metadata.
		/// </summary>
		internal static System.ModuleHandle Module = typeof(MetadataTokenResolver).Assembly.GetModules()[0].ModuleHandle;
	}
}
