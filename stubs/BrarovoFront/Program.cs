// Стенд-ин хоста Brarovo Front: старт. Раскладывает домашнюю папку, поднимает PluginContext, создаёт плагин
// DalroFenPlugin и читает команды кассира со стандартного ввода, по одной в строке; quit - выгрузить плагин и выйти.
using System;
using System.IO;
using System.Linq;
using BeOpen.Devices.KeyboardListener;
using Brarovo.Front.Api.V6Preview4;
using Brarovo.Front.Api.V6Preview4.Data.Common;
using DalroFen;

namespace BrarovoFront
{
	public static class Program
	{
		private const string Commands = "команды: price <блюдо> <цена> | remain <блюдо> <остаток> | user <id|имя> <новое имя> | scan <код> | quit";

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
				case "scan":
					KeyboardListener.Type(w[1] + "\r");
					return "считан код " + w[1];
				default:
					return Commands;
			}
		}
	}
}
