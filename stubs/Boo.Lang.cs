// Stand-in for Boo.Lang's ICallable, which the dialog callbacks take; Boo.Lang can't be had here.
namespace Boo.Lang {
	public interface ICallable {
		object Call(object[] args);
	}
}
