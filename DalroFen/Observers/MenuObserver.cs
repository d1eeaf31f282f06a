/*
 * Lazily loads the stop list and the full menu from a factory and caches them. Each property reads
 * its cache without locking. When the cache is empty, it loads under a shared lock with a second
 * check, so concurrent callers trigger a single load. The Schedule methods clear a cache so that
 * the next read reloads it.
 */
namespace DalroFen.Observers
{
	using ApiClients.Solvonor.Dto;
	using Repositories;
	using Services;

	public sealed class MenuObserver : IMenuObserver
	{
		private readonly IFullMenuFactory _menuRepository;
		private StopList _stopList;
		private FullMenu _fullMenu;
		private readonly object _lockObj = new object();

		public ILog Log { private get; set; } = NullLogger.Instance;

		public MenuObserver(IFullMenuFactory menuRepository)
		{
			_menuRepository = menuRepository;
		}

		public StopList StopList => Get(GetStopList,
										() => _stopList,
										v => _stopList = v);

		public void ScheduleUpdateStopList()
		{
			_stopList = null;
		}

		private StopList GetStopList()
		{
			return _menuRepository.CreateStopList();
		}

		public FullMenu FullMenu => Get(GetFullMenu,
										() => _fullMenu,
										v => _fullMenu = v);

		public void ScheduleUpdateMenu()
		{
			_fullMenu = null;
		}

		private FullMenu GetFullMenu()
		{
			return _menuRepository.CreateFullMenu();
		}

		private T Get<T>(
			System.Func<T> storageValueProvider,
			System.Func<T> cacheValueGetter,
			System.Action<T> cacheValueSetter) where T : class
		{
			var cached = cacheValueGetter();
			if (cached != null)
			{
				return cached;
			}

			lock (_lockObj)
			{
				cached = cacheValueGetter();
				if (cached == null)
				{
					// The loader's method name, e.g. 'GetStopList', tags the start and end log
					// lines.
					var observerName = storageValueProvider.Method.Name;
					Log.Info($"{observerName} started");
					cached = storageValueProvider();
					Log.Info($"{observerName} completed");
					// A loader that throws or returns null leaves the cache empty, so the next
					// read tries again.
					cacheValueSetter(cached);
				}
			}

			return cached;
		}
	}
}
