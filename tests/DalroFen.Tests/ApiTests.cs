/*
 * Tests the plug-in API that DalroFen uses: the lifetime of the static PluginContext, the
 * extension methods that store objects in a payment data context, external operations called
 * through an in-process IOperationService, cheque markup, and binary serialization of two
 * exception types. Two RealProxy classes stand in for interfaces. ExternalOperations forwards
 * every call except registration to the delegate that was registered, and Nothing<T> answers every
 * call with null. Context is a plain IPaymentDataContext holding two strings, used both as the
 * context under test and as the object Services hands out.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using System.Xml.Linq;
using Brarovo.Front.Api.V6Preview4;
using Brarovo.Front.Api.V6Preview4.Data.Cheques;
using Brarovo.Front.Api.V6Preview4.Exceptions;
using Brarovo.Front.Api.V6Preview4.Extensions;
using Brarovo.Front.Api.V6Preview4.RemotingHelpers;
using System.Runtime.Remoting.Messaging;
using System.Runtime.Remoting.Proxies;
using Xunit;

namespace DalroFen.Tests
{
    /// <summary>
    /// Classes in the same xUnit collection run one after another rather than in parallel. This
    /// test changes the process-wide PluginContext, and CashierJobsTests belongs to the same
    /// collection.
    /// </summary>
    [Collection("PluginContext")]
    public class PluginContextTests
    {
        private sealed class Services : IServiceProvider
        {
            /// <summary>
            /// IPaymentDataContext gets null and every other service type gets a new Context, so
            /// any other service asked for is of the wrong type. The test below expects
            /// PluginContext.Operations to fail with InvalidCastException rather than return it.
            /// </summary>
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
                // Uninitializing in finally means a failed assertion does not leave the static
                // context initialized for the next test in the collection.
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

            // The call without a type argument binds to Context's own instance method, so it
            // returns the stored string, which is expected to be XML whose root is named after the
            // type.
            Assert.StartsWith("<Data", context.GetRollbackData());
            Assert.Equal("карта 42", context.GetRollbackData<Data>().Text);
            Assert.Null(context.GetCustomData<Data>());
            // Context.SetCustomData stores any string with no check, so the ArgumentException
            // expected for a 5000-character text cannot come from Context.
            Assert.Throws<ArgumentException>(() => context.SetCustomData(new Data { Text = new string('x', 5000) }));
        }
    }

    public class SdkTests
    {
        [Serializable]
        public class Line
        {
            public string Text { get; set; }
        }

        [Serializable]
        public class Kitchen
        {
            public List<Line> Lines { get; set; }
        }

        /// <summary>IOperationService, который вызывает зарегистрированную внешнюю операцию в этом же процессе.</summary>
        private sealed class ExternalOperations : RealProxy
        {
            private RemotableFunc<byte[], byte[]> operation;
            private ExternalOperations() : base(typeof(IOperationService)) { }
            public static IOperationService Create() => (IOperationService)new ExternalOperations().GetTransparentProxy();

            public override IMessage Invoke(IMessage msg)
            {
                var call = (IMethodCallMessage)msg;
                try
                {
                    // Methods are told apart by name only: every method other than
                    // RegisterExternalOperation counts as a call of the registered operation, with
                    // its third argument taken as the serialized request bytes.
                    if (call.MethodName != nameof(IOperationService.RegisterExternalOperation))
                        return new ReturnMessage(operation.Invoke((byte[])call.Args[2]), null, 0, null, call);
                    operation = (RemotableFunc<byte[], byte[]>)call.Args[2];
                    return new ReturnMessage(new MemoryStream(), null, 0, null, call);
                }
                catch (Exception e)
                {
                    // A ReturnMessage built from an exception makes the transparent proxy rethrow
                    // it in the caller, so exceptions raised in the registered operation reach
                    // Assert.Throws.
                    return new ReturnMessage(e, call);
                }
            }
        }

        [Fact]
        public void External_operation_deserializes_only_the_types_of_its_request_and_response()
        {
            var operations = ExternalOperations.Create();
            operations.RegisterExternalOperation<Kitchen, List<string>>("kitchen", "texts", kitchen => kitchen.Lines.Select(l => l.Text).ToList());
            var request = new Kitchen { Lines = new List<Line> { new Line { Text = "борщ" } } };

            Assert.Equal(new[] { "борщ" }, operations.CallExternalOperation<Kitchen, List<string>>("kitchen", "texts", request));
            // The operation was registered for Kitchen requests, so sending a Version is expected
            // to fail when the request is read.
            Assert.Throws<SerializationException>(() => operations.CallExternalOperation<Version, List<string>>("kitchen", "texts", new Version(1, 0)));
            // Here the request is valid, but the List<string> answer is expected to fail when read
            // back as a Version.
            Assert.Throws<SerializationException>(() => operations.CallExternalOperation<Kitchen, Version>("kitchen", "texts", request));
        }

        [Fact]
        public void Cheque_alignment_is_an_attribute_of_the_cell()
        {
            var cell = new XElement("c", Attributes.AlignRight, "итого");
            Assert.Equal("<c align=\"right\">итого</c>", cell.ToString());
        }

        [Fact]
        public void Exceptions_keep_their_ids_across_serialization()
        {
            Guid paymentType = Guid.NewGuid(), entity = Guid.NewGuid();
            // Writes the exception with BinaryFormatter into memory and reads it back. The stream
            // is rewound to 0 first, because after writing it sits at the end where Deserialize
            // would find nothing.
            T RoundTrip<T>(T exception)
            {
                var formatter = new BinaryFormatter();
                using (var stream = new MemoryStream())
                {
                    formatter.Serialize(stream, exception);
                    stream.Position = 0;
                    return (T)formatter.Deserialize(stream);
                }
            }

            Assert.Equal(paymentType, RoundTrip(new PaymentTypeConfigurationException(paymentType, "нет настройки")).PaymentTypeId);
            Assert.Equal(entity, RoundTrip(new EntityUsingException(entity)).EntityId);
        }
    }

    /// <summary>Реализация интерфейса, которая ничего не делает.</summary>
    internal sealed class Nothing<T> : RealProxy
    {
        private Nothing() : base(typeof(T)) { }
        public static T Create() => (T)new Nothing<T>().GetTransparentProxy();
        /// <summary>
        /// Every call on the proxy returns null with no out arguments.
        /// </summary>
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
