/*
 * Imported COM interface, matched by GUID, exposing an open flag and Open and Close calls bound to
 * fixed dispatch IDs.
 */
using System.Runtime.InteropServices;
using System.Runtime.CompilerServices;

namespace Objets100cLib
{
	[ComImport, TypeIdentifier, Guid("0C19AA03-32BA-4A41-A5C7-231C922E2BDD")]
	public interface IBIPersistStream
	{
		[DispId(1)]
		bool IsOpen { [MethodImpl(MethodImplOptions.InternalCall), DispId(1)] get; }

		[MethodImpl(MethodImplOptions.InternalCall), DispId(2)]
		void Open();

		[MethodImpl(MethodImplOptions.InternalCall), DispId(3)]
		void Close();
	}
}
