// Стенд-ин хоста Brarovo Front: данные кассы (из front.json в домашней папке), службы, которые плагин вызывает,
// и уведомления. Настоящая касса здесь не воссоздаётся - только то, что нужно коду плагина.
using System;
using System.Collections.Generic;
using System.Data.SqlServerCe;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using Brarovo.Front.Api.V6Preview4;
using Brarovo.Front.Api.V6Preview4.Data.Assortment;
using Brarovo.Front.Api.V6Preview4.Data.Cheques;
using Brarovo.Front.Api.V6Preview4.Data.Common;
using Brarovo.Front.Api.V6Preview4.Data.DataTransferObjects;
using Brarovo.Front.Api.V6Preview4.Data.Orders;
using Brarovo.Front.Api.V6Preview4.Data.Organization;
using Brarovo.Front.Api.V6Preview4.Data.Organization.Sections;
using Brarovo.Front.Api.V6Preview4.Data.Payments;
using Brarovo.Front.Api.V6Preview4.Data.Screens;
using Brarovo.Front.Api.V6Preview4.Data.Security;
using Brarovo.Front.Api.V6Preview4.OperationContexts;
using Brarovo.Front.Api.V6Preview4.RemotingHelpers;
using Brarovo.Front.Api.V6Preview4.UI;
using Newtonsoft.Json.Linq;

namespace BrarovoFront
{
	/// <summary>Касса: данные, службы и уведомления для плагина.</summary>
	public sealed class Front : IServiceProvider
	{
		public readonly Action<string> Print;
		public readonly string Home;
		public readonly IRestaurant Restaurant;
		public readonly ITerminalsGroup Group;
		public readonly List<IRestaurantSection> Sections = new List<IRestaurantSection>();
		public readonly List<IUser> Users = new List<IUser>();
		public readonly List<IPaymentType> PaymentTypes = new List<IPaymentType>();
		public readonly List<IProductGroup> Groups = new List<IProductGroup>();
		public readonly List<IProduct> Products = new List<IProduct>();
		public readonly Dictionary<IProduct, decimal> Remaining = new Dictionary<IProduct, decimal>();
		public readonly Dictionary<IProductScale, List<IProductSize>> Scales = new Dictionary<IProductScale, List<IProductSize>>();
		public readonly List<IOrder> Orders = new List<IOrder>();
		public readonly List<IOrderType> OrderTypes = new List<IOrderType>();
		public readonly List<IRemovalType> RemovalTypes = new List<IRemovalType>();
		public readonly List<IPointOfSale> PointsOfSale = new List<IPointOfSale>();
		public readonly Operations Operations;
		public readonly Pos Pos;
		private readonly Dictionary<Guid, JObject> _json = new Dictionary<Guid, JObject>();
		private readonly Dictionary<string, object> _services;

		public Front(string home, Action<string> print)
		{
			Home = home;
			Print = print;
			var data = JObject.Parse(File.ReadAllText(Path.Combine(home, "front.json")));
			Restaurant = Served.Entity<IRestaurant>((JObject)data["Restaurant"]);
			var main = (string)data["TerminalsGroup"]["MainTerminal"];
			Group = Served.Entity<ITerminalsGroup>((JObject)data["TerminalsGroup"],
				("MainTerminal", main == null ? null : Served.Entity<ITerminal>(null, ("Name", main))));
			foreach (JObject s in data["Sections"])
				Sections.Add(Served.Entity<IRestaurantSection>(s, ("Tables", s["Tables"].Select(t => Served.Entity<ITable>((JObject)t)).ToList())));
			Users.AddRange(data["Users"].Select(u => Keep(Served.Entity<IUser>((JObject)u), (JObject)u)));
			PaymentTypes.AddRange(data["PaymentTypes"].Select(p => Served.Entity<IPaymentType>((JObject)p)));
			foreach (JObject s in data["Scales"] ?? new JArray())
			{
				var scale = Served.Entity<IProductScale>(s);
				Scales[scale] = s["Sizes"].Select(z => Keep(Served.Entity<IProductSize>((JObject)z), (JObject)z)).ToList();
				Served.Of(scale)["DefaultSize"] = Scales[scale].FirstOrDefault();
			}
			var templates = (data["Templates"] ?? new JArray()).Select(t => Keep(Served.Entity<ICompoundItemTemplate>((JObject)t), (JObject)t)).ToList();
			foreach (JObject g in data["ProductGroups"])
				Groups.Add(Keep(Served.Entity<IProductGroup>(g), g));
			foreach (JObject p in data["Products"])
			{
				var product = Keep(Served.Entity<IProduct>(p, ("IsActive", true), ("Scale", Scales.Keys.FirstOrDefault(s => s.Id == (Guid?)p["Scale"])),
					("Template", templates.FirstOrDefault(t => t.Id == (Guid?)p["Template"]))), p);
				Products.Add(product);
				Remaining[product] = (decimal?)p["Remaining"] ?? 1000;
			}
			OrderTypes.AddRange((data["OrderTypes"] ?? new JArray()).Select(t => Served.Entity<IOrderType>((JObject)t)));
			PointsOfSale.AddRange((data["PointsOfSale"] ?? new JArray()).Select(p => Served.Entity<IPointOfSale>((JObject)p)));
			RemovalTypes.AddRange((data["RemovalTypes"] ?? new JArray()).Select(t => Served.Entity<IRemovalType>((JObject)t)));
			WriteHome((string)data["TerminalId"], (JArray)data["Entities"]);
			Operations = new Operations(this);
			Pos = new Pos(this);
			_services = new Dictionary<string, object>
			{
				[nameof(IOperationService)] = Served.Service<IOperationService>(Operations),
				[nameof(INotificationService)] = Served.Service<INotificationService>(Notifications),
				[nameof(IPluginIntegrationService)] = Served.Service<IPluginIntegrationService>(new Integration(this)),
			};
		}

		public readonly Notifications Notifications = new Notifications();

		public string ConfigsDirectory => Path.Combine(Home, "CashServer", "Plugins", "DalroFen");

		public object GetService(Type serviceType) => _services.TryGetValue(serviceType.Name, out var service) ? service : null;

		public JObject Json(IEntity entity) => _json.TryGetValue(entity.Id, out var json) ? json : new JObject();

		/// <summary>Касса, которая продаёт блюдо ("PointOfSale" блюда, иначе главная).</summary>
		public IPointOfSale PointOfSale(IProduct product) =>
			PointsOfSale.FirstOrDefault(p => p.Id == (Guid?)Json(product)["PointOfSale"]) ?? PointsOfSale.FirstOrDefault(p => p.IsMain);

		public IProduct Product(string idOrNumber) =>
			Products.FirstOrDefault(p => p.Id.ToString() == idOrNumber || p.Number == idOrNumber)
			?? throw new ArgumentException("no product " + idOrNumber);

		private T Keep<T>(T entity, JObject json) where T : IEntity
		{
			_json[entity.Id] = json;
			return entity;
		}

		// Папка кассового сервера: config.xml с номером терминала, хранилище сущностей и папка настроек плагина.
		private void WriteHome(string terminalId, JArray entities)
		{
			var cashServer = Path.Combine(Home, "CashServer");
			Directory.CreateDirectory(ConfigsDirectory);
			Directory.CreateDirectory(Path.Combine(Home, "Data"));
			File.WriteAllText(Path.Combine(cashServer, "config.xml"), $"<config><terminalId>{terminalId}</terminalId></config>");
			// путь плагина записан по-виндовому (EntitiesStorage\Entities\entities.sdf); на Linux это одно имя файла
			var sdf = Path.Combine(cashServer, @"EntitiesStorage\Entities\entities.sdf");
			File.Delete(sdf);
			using (var db = new SqlCeConnection($"Data Source = {sdf}"))
			{
				db.Open();
				Execute(db, "CREATE TABLE Entities (Id uniqueidentifier PRIMARY KEY, Type nvarchar(255), Xml ntext)");
				foreach (var entity in entities)
					Execute(db, "INSERT INTO Entities (Id, Type, Xml) VALUES (@Id, @Type, @Xml)",
						((Guid)entity["Id"], (string)entity["Type"], (string)entity["Xml"]));
			}
		}

		private static void Execute(SqlCeConnection db, string sql, (Guid Id, string Type, string Xml)? row = null)
		{
			using (var command = db.CreateCommand())
			{
				command.CommandText = sql;
				if (row != null)
					foreach (var (name, value) in new (string, object)[] { ("@Id", row.Value.Id), ("@Type", row.Value.Type), ("@Xml", row.Value.Xml) })
					{
						var p = command.CreateParameter();
						p.ParameterName = name;
						p.Value = value;
						command.Parameters.Add(p);
					}
				command.ExecuteNonQuery();
			}
		}
	}

	/// <summary>Уведомления кассы: то, на что подписывается плагин.</summary>
	public sealed class Notifications
	{
		public readonly Subject<EntityChangedEventArgs<IOrder>> Orders = new Subject<EntityChangedEventArgs<IOrder>>();
		public readonly Subject<IProduct> Products = new Subject<IProduct>();
		public readonly Subject<VoidValue> Remaining = new Subject<VoidValue>();
		public readonly Subject<EntityChangedEventArgs<IUser>> Users = new Subject<EntityChangedEventArgs<IUser>>();
		public readonly Subject<IScreen> Screens = new Subject<IScreen>();
		public readonly Subject<(IOrder, IPointOfSale, IOperationService, IViewManager, INavigatingToPaymentScreenOperationContext)> Payment =
			new Subject<(IOrder, IPointOfSale, IOperationService, IViewManager, INavigatingToPaymentScreenOperationContext)>();
		public readonly Subject<(IOrder, Guid[], IUser)> Split = new Subject<(IOrder, Guid[], IUser)>();
		public readonly List<RemotableFunc<Guid, BillCheque>> BillChequePrinting = new List<RemotableFunc<Guid, BillCheque>>();

		public IObservable<EntityChangedEventArgs<IOrder>> get_OrderChanged() => Orders;
		public IObservable<IProduct> get_ProductChanged() => Products;
		public IObservable<EntityChangedEventArgs<IProductGroup>> get_ProductGroupChanged() => Observable.Never<EntityChangedEventArgs<IProductGroup>>();
		public IObservable<EntityChangedEventArgs<IProductCategory>> get_ProductCategoryChanged() => Observable.Never<EntityChangedEventArgs<IProductCategory>>();
		public IObservable<VoidValue> get_ProductsRemainingAmountsChanged() => Remaining;
		public IObservable<EntityChangedEventArgs<IUser>> get_UserChanged() => Users;
		public IObservable<IScreen> get_ScreenChanged() => Screens;
		public IObservable<(IOrder, IPointOfSale, IOperationService, IViewManager, INavigatingToPaymentScreenOperationContext)> get_NavigatingToPaymentScreen() => Payment;
		public IObservable<(IOrder, Guid[], IUser)> get_OrderSplittedByCashRegisters() => Split;

		public IDisposable SubscribeOnBillChequePrinting(RemotableFunc<Guid, BillCheque> callback)
		{
			lock (BillChequePrinting) BillChequePrinting.Add(callback);
			return System.Reactive.Disposables.Disposable.Create(() => { lock (BillChequePrinting) BillChequePrinting.Remove(callback); });
		}
	}

	/// <summary>Папки кассы для плагина.</summary>
	public sealed class Integration
	{
		private readonly Front _front;
		public Integration(Front front) => _front = front;
		public string GetConfigsDirectoryPath() => _front.ConfigsDirectory;
		public string GetDataStorageDirectoryPath() => Path.Combine(_front.Home, "Data");
	}

	/// <summary>Журнал кассы: строки в консоль.</summary>
	public sealed class Log
	{
		private readonly Action<string> _print;
		public Log(Action<string> print) => _print = print;
		public void Info(string message) => _print("INFO  " + message);
		public void Warn(string message) => _print("WARN  " + message);
		public void Error(string message) => _print("ERROR " + message);
		public void Error(string message, Exception e) => _print("ERROR " + message + " " + e);
	}

	/// <summary>Операции кассы (IOperationService), которые вызывает плагин.</summary>
	public sealed partial class Operations
	{
		private readonly Front _front;
		public Operations(Front front) => _front = front;

		public ICredentials AuthenticateByPin(string pin)
		{
			var user = _front.Users.FirstOrDefault(u => (string)_front.Json(u)["Pin"] == pin)
				?? throw new Brarovo.Front.Api.V6Preview4.Exceptions.AuthenticationException("Wrong pin");
			return Served.Entity<ICredentials>(null, ("User", user));
		}

		public ITerminalsGroup GetHostTerminalsGroup() => _front.Group;
		public IReadOnlyList<ITerminalsGroup> GetTerminalsGroups() => new[] { _front.Group };
		public IReadOnlyList<IRestaurantSection> GetTerminalsGroupRestaurantSections(ITerminalsGroup group) => _front.Sections;
		public CultureInfo GetHostTerminalCultureInfo() => CultureInfo.GetCultureInfo("ru-RU");
		public IRestaurant GetHostRestaurant() => _front.Restaurant;
		public IReadOnlyList<IUser> GetUsers() => _front.Users;
		public IReadOnlyList<IPaymentType> GetPaymentTypes() => _front.PaymentTypes;
		public IPaymentType GetPaymentTypeById(Guid id) => _front.PaymentTypes.Single(p => p.Id == id);
		public bool IsMultiCashRegisterConfiguration() => _front.PointsOfSale.Count > 1;

		public HierarchicalMenu GetHierarchicalMenu() => new HierarchicalMenu
		{
			ProductGroups = _front.Groups.Where(g => _front.Json(g)["Parent"] == null).ToList(),
			Products = _front.Products.Where(p => _front.Json(p)["Group"] == null).ToList()
		};

		public IReadOnlyList<IProductGroup> GetChildGroupsByProductGroup(IProductGroup group) =>
			_front.Groups.Where(g => (Guid?)_front.Json(g)["Parent"] == group.Id).ToList();

		public IReadOnlyList<IProduct> GetChildProductsByProductGroup(IProductGroup group) =>
			_front.Products.Where(p => (Guid?)_front.Json(p)["Group"] == group.Id).ToList();

		public decimal GetPrice(IProduct product, IProductSize size, IPriceCategory category, DateTime time) =>
			product.Price + (size == null ? 0 : (decimal?)_front.Json(size)["Price"] ?? 0);

		public IReadOnlyList<IProductSize> GetProductScaleSizes(IProductScale scale) => _front.Scales[scale];

		public IReadOnlyList<IRestaurantSection> TryGetIncludedInMenuSectionsByProduct(IProduct product) => _front.Sections;

		public Dictionary<IProduct, decimal> GetProductsRemainingAmounts() { lock (_front.Remaining) return new Dictionary<IProduct, decimal>(_front.Remaining); }

		// модификаторы блюда: "SimpleModifiers": [{"Product", "MinimumAmount", ...}], "GroupModifiers": [{"ProductGroup", "Items": [...]}]
		public IReadOnlyList<ISimpleModifier> GetSimpleModifiersByProduct(IProduct product) =>
			Modifiers<ISimpleModifier>(_front.Json(product)["SimpleModifiers"]);

		public IReadOnlyList<IGroupModifier> GetGroupModifiersByProduct(IProduct product) =>
			(_front.Json(product)["GroupModifiers"] ?? new JArray()).Select(g => Served.Entity<IGroupModifier>((JObject)g,
				("ProductGroup", _front.Groups.Single(x => x.Id == (Guid)g["ProductGroup"])),
				("Items", Modifiers<IChildModifier>(g["Items"])))).ToList();

		// составное блюдо: общие модификаторы шаблона - на всё блюдо, делимые - на каждую половину
		public IReadOnlyList<ISimpleModifier> GetCommonSimpleModifiersByCompoundItemTemplate(ICompoundItemTemplate template) =>
			Modifiers<ISimpleModifier>(_front.Json(template)["CommonSimpleModifiers"]);
		public IReadOnlyList<ISimpleModifier> GetSplittableSimpleModifiersByCompoundItemTemplate(ICompoundItemTemplate template) =>
			Modifiers<ISimpleModifier>(_front.Json(template)["SplittableSimpleModifiers"]);
		public IReadOnlyList<IGroupModifier> GetCommonGroupModifiersByCompoundItemTemplate(ICompoundItemTemplate template) => new IGroupModifier[0];
		public IReadOnlyList<IGroupModifier> GetSplittableGroupModifiersByCompoundItemTemplate(ICompoundItemTemplate template) => new IGroupModifier[0];

		private List<T> Modifiers<T>(JToken list) =>
			(list ?? new JArray()).Select(m => Served.Entity<T>((JObject)m, ("Product", _front.Product((string)m["Product"])))).ToList();

		public void AddNotificationMessage(string message, string sender) => _front.Print($"[{sender}] {message}");
		public void AddNotificationMessage(string message, string sender, TimeSpan? timeout) => _front.Print($"[{sender}] {message}");
		public void AddWarningMessage(string message, string sender) => _front.Print($"[{sender}] ВНИМАНИЕ: {message}");
		public void AddWarningMessage(string message, string sender, TimeSpan? timeout) => _front.Print($"[{sender}] ВНИМАНИЕ: {message}");
		public void AddErrorMessage(string message, string sender) => _front.Print($"[{sender}] ОШИБКА: {message}");
		public void AddErrorMessage(string message, string sender, TimeSpan? timeout) => _front.Print($"[{sender}] ОШИБКА: {message}");
	}
}
