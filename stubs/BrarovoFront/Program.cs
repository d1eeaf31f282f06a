// Стенд-ин хоста Brarovo Front: старт. Раскладывает домашнюю папку, поднимает PluginContext, создаёт плагин
// DalroFenPlugin и читает команды кассира со стандартного ввода, по одной в строке; quit - выгрузить плагин и выйти.
using System;
using System.IO;
using System.Linq;
using BeOpen.Devices.KeyboardListener;
using Brarovo.Front.Api.V6Preview4;
using Brarovo.Front.Api.V6Preview4.Data.Common;
using Brarovo.Front.Api.V6Preview4.Data.Orders;
using Brarovo.Front.Api.V6Preview4.Data.Screens;
using Brarovo.Front.Api.V6Preview4.OperationContexts;
using DalroFen;

namespace BrarovoFront
{
	/// <summary>
	/// Reads cashier commands from standard input, one per line, until input ends or a line reads
	/// quit, and prints a text answer for each; an exception in a command is printed and the loop
	/// goes on. Start builds the Front from the home folder, initializes PluginContext with it and
	/// a logger, and creates the plugin. Stop disposes the plugin before uninitializing the
	/// context. Commands change entities through their Served value dictionaries, then push the
	/// change on the matching Front notification stream, so the plugin sees it as an update.
	/// </summary>
	public static class Program
	{
		private const string Commands = "команды: order <стол> <блюдо>... | add <заказ> <блюдо> [комментарий] | open <заказ> | close | bill <заказ> | cancel <заказ> | "
			+ "pay <заказ> | delete <заказ> | orders | price <блюдо> <цена> | remain <блюдо> <остаток> | user <id|имя> <новое имя> | scan <код> | error [текст] | quit;"
			+ " блюдо: <номер>[*кол-во][:размер][+модификатор...]";

		public static int Main(string[] args)
		{
			var i = Array.IndexOf(args, "--home");
			if (i < 0 || i + 1 >= args.Length)
			{
				Console.WriteLine("usage: mono BrarovoFront.exe --home <папка с front.json>");
				return 2;
			}
			var front = Start(Path.GetFullPath(args[i + 1]), Console.WriteLine, out var plugin);
			Console.WriteLine(Commands);
			string line;
			while ((line = Console.ReadLine()) != null && line.Trim() != "quit")
			{
				try
				{
					if (line.Trim().Length > 0) Console.WriteLine(Command(front, line.Trim()));
				}
				catch (Exception e)
				{
					Console.WriteLine("ошибка: " + e.Message);
				}
			}
			Stop(plugin);
			return 0;
		}

		public static Front Start(string home, Action<string> print, out IFrontPlugin plugin)
		{
			var front = new Front(home, print);
			PluginContext.Initialize(front, () => print("плагин попросил остановить кассу"), Served.Service<ILog>(new Log(print)));
			plugin = new DalroFenPlugin();
			print("плагин DalroFen запущен");
			return front;
		}

		public static void Stop(IFrontPlugin plugin)
		{
			plugin.Dispose();
			PluginContext.Uninitialize();
		}

		private static IOrder Order(Front front, string number) => front.Operations.GetOrders().Single(o => o.Number == int.Parse(number));

		private static string Show(IOrder o) =>
			$"заказ №{o.Number} ({o.Id}) стол {o.Tables.FirstOrDefault()?.Number} {o.Status} {o.ResultSum:0.00} официант {o.Waiter?.Name}: "
			+ string.Join(", ", o.Items.Where(i => !i.Deleted).OfType<IOrderCookingItem>().Select(i => (Item: i, Part: Pos.Parts(i))).Select(x =>
				$"{x.Part.Product.Name}{(x.Item.Size == null ? "" : " " + x.Item.Size.Name)} x{x.Part.Amount:0.###}"
				+ string.Concat(x.Part.Modifiers.Select(m => " +" + m.Product.Name))
				+ (x.Item.Comment == null ? "" : $" ({x.Item.Comment.Comment})")));

		// <номер>[*кол-во][:размер][+модификатор...]
		private static IOrderProductItem AddItem(Front front, EditSession session, IOrder order, IOrderGuestItem guest, string spec)
		{
			var parts = spec.Split('+');
			var head = parts[0].Split(':');
			var numberAndAmount = head[0].Split('*');
			var product = front.Product(numberAndAmount[0]);
			var size = head.Length > 1 ? front.Scales[product.Scale].Single(z => z.Name == head[1]) : null;
			var item = (IOrderProductItem)session.AddOrderProductItem(numberAndAmount.Length > 1 ? decimal.Parse(numberAndAmount[1]) : 1,
				product, order, guest, size, OrderItemCourse.First, null);
			foreach (var modifier in parts.Skip(1).Select(front.Product))
				session.AddOrderModifierItem(1, modifier, null, order, item, null);
			return item;
		}

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		private static void Fail(string message) =>
			System.Threading.Tasks.Task.Run(() => throw new InvalidOperationException(message)).ContinueWith(_ => { }).Wait();

		public static string Command(Front front, string line)
		{
			var w = line.Split(new[] { ' ' }, 3, StringSplitOptions.RemoveEmptyEntries);
			switch (w[0])
			{
				case "price":
					var product = front.Product(w[1]);
					Served.Of(product)["Price"] = decimal.Parse(w[2]);
					front.Notifications.Products.OnNext(product);
					return $"{product.Name}: цена {product.Price}";
				case "remain":
					product = front.Product(w[1]);
					lock (front.Remaining) front.Remaining[product] = decimal.Parse(w[2]);
					front.Notifications.Remaining.OnNext(VoidValue.Default);
					return $"{product.Name}: остаток {w[2]}";
				case "user":
					var user = front.Users.First(u => u.Id.ToString() == w[1] || u.Name == w[1]);
					Served.Of(user)["Name"] = w[2];
					front.Notifications.Users.OnNext(new EntityChangedEventArgs<Brarovo.Front.Api.V6Preview4.Data.Security.IUser>(user, EntityEventType.Updated));
					return $"пользователь {user.Id}: {user.Name}";
				case "order":
					var session = new EditSession(front);
					var table = front.Sections.SelectMany(t => t.Tables).Single(t => t.Number == int.Parse(w[1]));
					var order = (IOrder)session.CreateOrder(new[] { table }, null);
					var guest = (IOrderGuestItem)session.AddOrderGuest("Гость 1", order);
					foreach (var spec in w[2].Split(' ')) AddItem(front, session, order, guest, spec);
					front.Pos.Submit(session);
					return Show(order);
				case "add":
					order = Order(front, w[1]);
					var rest = w[2].Split(new[] { ' ' }, 2);
					session = new EditSession(front);
					var item = AddItem(front, session, order, order.Guests.First(), rest[0]);
					if (rest.Length > 1) session.ChangeOrderItemComment(rest[1], order, item);
					front.Pos.Submit(session);
					return Show(order);
				case "open":
					order = Order(front, w[1]);
					front.Pos.OnScreen = order;
					front.Notifications.Screens.OnNext(Served.Entity<IScreenWithOrder>(null, ("Order", order)));
					return $"открыт экран заказа №{order.Number}";
				case "close":
					front.Pos.OnScreen = null;
					front.Notifications.Screens.OnNext(Served.Entity<IScreen>());
					return "экран заказа закрыт";
				case "bill":
					front.Pos.Bill(Order(front, w[1]), false);
					return Show(Order(front, w[1]));
				case "cancel":
					front.Pos.CancelBill(Order(front, w[1]), false);
					return Show(Order(front, w[1]));
				case "pay":
					order = Order(front, w[1]);
					var context = Served.Entity<INavigatingToPaymentScreenOperationContext>();
					front.Notifications.Payment.OnNext((order, null, Served.Service<IOperationService>(front.Operations), null, context));
					var email = context.ChequeAdditionalInfo?.Email;
					// блюда разных касс: касса делит заказ и оплачивает каждую часть
					var parts = front.Pos.PointsOfSale(order).Count > 1 ? front.Pos.Split(order) : new[] { order };
					foreach (var part in parts) front.Pos.Pay(part, false);
					return string.Join(Environment.NewLine, parts.Select(Show)) + (email == null ? "" : ", чек отправлен на " + email);
				case "delete":
					front.Pos.Delete(Order(front, w[1]), false);
					return Show(Order(front, w[1]));
				case "orders":
					return string.Join(Environment.NewLine, front.Operations.GetOrders().Select(Show));
				case "error":
					// необработанная ошибка в фоновой задаче процесса кассы: её увидит TaskScheduler.UnobservedTaskException
					// задача создаётся в своём потоке: после его конца на неё не ссылается ничей стек, и сборщик её соберёт
					var thread = new System.Threading.Thread(() => Fail(w.Length > 1 ? line.Substring(6) : "ошибка кассы"));
					thread.Start();
					thread.Join();
					GC.Collect();
					GC.WaitForPendingFinalizers();
					return "ошибка в фоновой задаче";
				case "scan":
					KeyboardListener.Type(w[1] + "\r");
					return "считан код " + w[1];
				default:
					return Commands;
			}
		}
	}
}
