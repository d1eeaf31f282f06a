// Стенд-ин хоста Brarovo Front: один RealProxy на всё. Служба (IOperationService, IEditSession ...) отдаёт вызов
// одноимённому методу обычного класса, а прочие члены отвечают NotSupportedException с именем члена.
// Сущность (IOrder, IProduct ...) хранит значения свойств в словаре; чего нет - значение по умолчанию.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Runtime.Remoting;
using System.Runtime.Remoting.Messaging;
using System.Runtime.Remoting.Proxies;
using Newtonsoft.Json.Linq;

namespace BrarovoFront
{
	/// <summary>
	/// A RealProxy for any interface, with ToString, Equals and GetHashCode handled first and the
	/// last two by reference identity. Built with a target (Service), it forwards each other call
	/// to a public target method of the same name and parameter count whose parameter types accept
	/// the interface's. Built without one (Entity), getters read Values, turning a JValue into the
	/// return type and a missing name into the type's default; setters write Values, and other
	/// calls throw NotSupportedException.
	/// </summary>
	public sealed class Served : RealProxy, IRemotingTypeInfo
	{
		private readonly Type _type;
		private readonly object _target;
		public readonly Dictionary<string, object> Values = new Dictionary<string, object>();

		private Served(Type type, object target) : base(type)
		{
			_type = type;
			_target = target;
		}

		public static T Service<T>(object target) => (T)new Served(typeof(T), target).GetTransparentProxy();

		/// <summary>Сущность с начальными значениями: свойства JSON-объекта и пары имя/значение.</summary>
		public static T Entity<T>(JObject json = null, params (string Name, object Value)[] values)
		{
			var proxy = new Served(typeof(T), null);
			foreach (var p in json?.Properties() ?? Enumerable.Empty<JProperty>())
				if (p.Value is JValue) proxy.Values[p.Name] = p.Value;
			foreach (var (name, value) in values)
				proxy.Values[name] = value;
			return (T)proxy.GetTransparentProxy();
		}

		public static object Target(object service) => ((Served)RemotingServices.GetRealProxy(service))._target;

		public static Dictionary<string, object> Of(object entity) => ((Served)RemotingServices.GetRealProxy(entity)).Values;

		public string TypeName { get; set; }

		// сущность кассы служит и своим новым стабом: IOrder - это и INewOrderStub, IOrderProductItem - INewOrderProductItemStub ...
		public bool CanCastTo(Type fromType, object o) => fromType.IsAssignableFrom(_type)
			|| fromType.Name.StartsWith("INew") && fromType.GetInterfaces().Length > 0 && fromType.GetInterfaces().All(i => i.IsAssignableFrom(_type));

		public override IMessage Invoke(IMessage msg)
		{
			var call = (IMethodCallMessage)msg;
			var method = (MethodInfo)call.MethodBase;
			try
			{
				return new ReturnMessage(Call(method, call.Args), null, 0, call.LogicalCallContext, call);
			}
			catch (TargetInvocationException e)
			{
				return new ReturnMessage(e.InnerException, call);
			}
			catch (Exception e)
			{
				return new ReturnMessage(e, call);
			}
		}

		private object Call(MethodInfo method, object[] args)
		{
			var self = GetTransparentProxy();
			switch (method.Name)
			{
				case "Equals" when args.Length == 1: return ReferenceEquals(self, args[0]);
				case "GetHashCode" when args.Length == 0: return RuntimeHelpers.GetHashCode(this);
				case "ToString" when args.Length == 0: return _type.Name + (Values.TryGetValue("Name", out var n) ? " " + n : "");
			}
			if (_target == null)
			{
				if (method.Name.StartsWith("get_") && args.Length == 0)
				{
					Values.TryGetValue(method.Name.Substring(4), out var value);
					if (value is JValue json) return json.ToObject(method.ReturnType);
					return value ?? (method.ReturnType.IsValueType ? Activator.CreateInstance(method.ReturnType) : null);
				}
				if (method.Name.StartsWith("set_") && args.Length == 1)
				{
					Values[method.Name.Substring(4)] = args[0];
					return null;
				}
				throw new NotSupportedException(_type.Name + "." + method.Name);
			}
			var found = _target.GetType().GetMethods().FirstOrDefault(m => m.Name == method.Name
				&& m.GetParameters().Length == args.Length
				&& m.GetParameters().Zip(method.GetParameters(), (a, b) => a.ParameterType.IsAssignableFrom(b.ParameterType)).All(x => x));
			if (found == null)
				throw new NotSupportedException("Brarovo Front stand-in does not serve " + _type.Name + "." + method.Name);
			return found.Invoke(_target, args);
		}
	}
}
