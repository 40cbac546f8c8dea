// Stand-in for the CAD host's runtime types (ZwSoft.ZwCAD.Runtime): status codes, the command
// attribute and the plug-in entry interface. Not the host's code.
using System;

namespace ZwSoft.ZwCAD.Runtime
{
	public enum ErrorStatus
	{
		OK = 0, Ok = 0, NotImplementedYet, InvalidInput, AmbiguousInput, NotApplicable, InvalidIndex, KeyNotFound,
		InvalidObjectId, NullObjectId, WrongObjectType, AlreadyInDb, EntityXDataMissing, FileNotFound,
		IncompleteObject, CannotBeErasedByCaller, DisabledDrawOrder, NoPreviousSelection, UserBreak,
		NotOpenForWrite, WasErased, DuplicateKey
	}

	[AttributeUsage(AttributeTargets.Method, AllowMultiple = true)]
	public partial class CommandMethodAttribute : Attribute
	{
		public string GlobalName { get; }
		public CommandMethodAttribute(string globalName) { GlobalName = globalName; }
	}

	public interface IExtensionApplication
	{
		void Initialize();
		void Terminate();
	}

	internal partial class Exception : System.Exception
	{
		public ErrorStatus ErrorStatus { get; }
		public Exception(ErrorStatus status) : base(status.ToString()) { ErrorStatus = status; }
		public Exception(ErrorStatus status, string message) : base(message) { ErrorStatus = status; }
	}

	/// <summary>Base of the host's wrapped objects; here nothing unmanaged is held.</summary>
	public abstract partial class DisposableWrapper : IDisposable
	{
		public IntPtr UnmanagedObject { get; protected set; }
		public bool IsDisposed { get; private set; }
		public virtual void Dispose() { IsDisposed = true; }
		public static DisposableWrapper Create(Type type, IntPtr unmanagedPointer, bool autoDelete)
		{
			var w = (DisposableWrapper)Activator.CreateInstance(type);
			w.UnmanagedObject = unmanagedPointer;
			return w;
		}
	}
}
