using System;
using Brarovo.Front.Api.V6Preview4;
using Brarovo.Front.Api.V6Preview4.Extensions;
using System.Runtime.Remoting.Messaging;
using System.Runtime.Remoting.Proxies;
using Xunit;

namespace DalroFen.Tests
{
    [Collection("PluginContext")]
    public class PluginContextTests
    {
        private sealed class Services : IServiceProvider
        {
            public object GetService(Type serviceType) => serviceType == typeof(IPaymentDataContext) ? null : new Context();
        }

        [Fact]
        public void Services_are_served_only_between_initialize_and_uninitialize()
        {
            PluginContext.Uninitialize();
            Assert.Equal("Plugin context isn't initialized.", Assert.Throws<InvalidOperationException>(() => PluginContext.Operations).Message);

            var provider = new Services();
            PluginContext.Initialize(provider, () => { }, Nothing<ILog>.Create());
            try
            {
                Assert.Same(provider, PluginContext.Services);
                Assert.Throws<InvalidOperationException>(() => PluginContext.Initialize(provider, () => { }, Nothing<ILog>.Create()));
                Assert.Throws<InvalidCastException>(() => PluginContext.Operations);
            }
            finally
            {
                PluginContext.Uninitialize();
            }
        }
    }

    public class PaymentDataContextExtensionsTests
    {
        public class Data
        {
            public string Text { get; set; }
        }

        [Fact]
        public void Objects_are_stored_as_xml_and_read_back()
        {
            var context = new Context();
            context.SetRollbackData(new Data { Text = "карта 42" });
            context.SetCustomData<Data>(null);

            Assert.StartsWith("<Data", context.GetRollbackData());
            Assert.Equal("карта 42", context.GetRollbackData<Data>().Text);
            Assert.Null(context.GetCustomData<Data>());
            Assert.Throws<ArgumentException>(() => context.SetCustomData(new Data { Text = new string('x', 5000) }));
        }
    }

    /// <summary>Реализация интерфейса, которая ничего не делает.</summary>
    internal sealed class Nothing<T> : RealProxy
    {
        private Nothing() : base(typeof(T)) { }
        public static T Create() => (T)new Nothing<T>().GetTransparentProxy();
        public override IMessage Invoke(IMessage msg) => new ReturnMessage(null, null, 0, null, (IMethodCallMessage)msg);
    }

    internal sealed class Context : IPaymentDataContext
    {
        private string rollback, custom;
        public void SetRollbackData(string data) => rollback = data;
        public string GetRollbackData() => rollback;
        public void SetCustomData(string data) => custom = data;
        public string GetCustomData() => custom;
    }
}
