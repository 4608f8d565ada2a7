using Boo.Lang;

// Wraps a method as an ICallable, so it can be handed to the dialog callbacks.
public class CallbackMethod : ICallable {
	private System.Action method;
	
	public CallbackMethod(System.Action method) {
		this.method = method;
	}
	
	public virtual object Call(object[] args) {
		method();
		return null;
	}
}
