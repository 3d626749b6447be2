namespace branoren
{
	/// <summary>
	/// Event passed to MonoBehaviourDispatcher listeners: its type and the dispatcher that sent it.
	/// </summary>
	public class CustomEvent
	{
		private readonly string _type;
		private readonly object _target;

		public CustomEvent(string type, object target)
		{
			_type = type;
			_target = target;
		}

		public string type
		{
			get { return _type; }
		}

		public object target
		{
			get { return _target; }
		}
	}
}
