/*
 * Maps each POS API operation to an HTTP call against the base address taken from the session key
 * holder, with JSON bodies serialized by Newtonsoft.Json. Three HttpClients share that address but
 * differ in timeout: one for the full menu, one for ordinary calls, and one for the long-poll of
 * pending requests. Each client routes through its own AuthHeadersHandler, so every request
 * carries the session key. The synchronous methods block on .Result, and every response passes
 * through CustomEnsureSuccessStatusCode before it is used. Dispose releases all three clients.
 */
namespace DalroFen.ApiClients.Solvonor
{
    using System;
    using System.Net.Http;
    using System.Text;
    using System.Threading.Tasks;
    using Contracts.Payments;
    using Dto;
    using Helpers;
    using Newtonsoft.Json;
    using Services;

    internal sealed class PosApiClient : IPosApiClient, IDisposable
    {
        /// <summary>
        /// Route prefix shared by all the endpoints below. The paths are relative, so they resolve
        /// against each client's BaseAddress.
        /// </summary>
        private const string WaiterV1Prefix = "api/waiterapi/v1";
        private const string JsonMediaType = "application/json";

        /// <summary>
        /// Hold time for the long-poll, in milliseconds. A value of zero or less leaves the
        /// Long-Polling header off.
        /// </summary>
        private readonly int _pollingTimeoutMs;
        private readonly string _terminalGroupId;
        private readonly bool _compressMenu;
        // для отправки меню
        private readonly HttpClient _menuHttpClient;
        // запросы с заранее определенным таймаутом
        private readonly HttpClient _defaultHttpClient;
        // запросы со сложным таймаутом, который в несколько раз больше обычного
        private readonly HttpClient _longPoolingHttpClient;

        public PosApiClient(ISessionKeyHolder holder, int pollingTimeoutMs, string terminalGroupId, bool compressMenu)
        {
            _pollingTimeoutMs = pollingTimeoutMs;
            _terminalGroupId = terminalGroupId;
            _compressMenu = compressMenu;

            // All three clients use the same base address; only their timeouts differ.
            TimeSpan timeouts = TimeSpan.FromMilliseconds(Settings.HttpRequestTimeoutMs);
            Uri baseAddress = new Uri(holder.BaseUri);

            // The menu client gets a fixed five minutes, independent of
            // Settings.HttpRequestTimeoutMs.
            _menuHttpClient = new HttpClient(new AuthHeadersHandler(holder))
            {
                BaseAddress = baseAddress,
                Timeout = TimeSpan.FromMinutes(5)
            };

            _defaultHttpClient = new HttpClient(new AuthHeadersHandler(holder))
            {
                Timeout = timeouts,
                BaseAddress = baseAddress
            };

            // The long-poll timeout is the hold time plus the normal timeout, so a request held
            // for the full poll period still has a normal budget left to complete. For example,
            // 30000 ms of polling plus a 10000 ms default gives 40000 ms.
            _longPoolingHttpClient = new HttpClient(new AuthHeadersHandler(holder))
            {
                Timeout = TimeSpan.FromMilliseconds(_pollingTimeoutMs + timeouts.TotalMilliseconds),
                BaseAddress = baseAddress
            };
        }

        public async Task<BatchRequests> GetAllRequests(EventOffsets offsets)
        {
            // Each of the three EventOffsets indices becomes a separate query parameter.
            var query =
                $"{WaiterV1Prefix}/requests?checkinOffset={offsets.CheckinIndex}&prechequeOffset={offsets.PrechequeIndex}&orderOffset={offsets.OrderRequestsIndex}";

            // The message is built by hand rather than with GetAsync so that per-request headers
            // can be added. This is the only call that sends the group and version headers.
            using (var request = new HttpRequestMessage(HttpMethod.Get, new Uri(query, UriKind.Relative)))
            {
                if (_pollingTimeoutMs > 0)
                {
                    request.Headers.Add("Long-Polling", _pollingTimeoutMs.ToString());
                }
                request.Headers.Add("GroupId", _terminalGroupId);
                request.Headers.Add("AppVersion", FrontIntegration.AppVersion);
                request.Headers.Add("CashVersion", FrontIntegration.CashVersion);
                using (var httpResponse = await _longPoolingHttpClient.SendAsync(request))
                {
                    httpResponse.CustomEnsureSuccessStatusCode();
                    // The content is read only after the status check passes.
                    return await httpResponse.EffectiveGetContent<BatchRequests>();
                }
            }
        }

        public void ConfirmCheckinRequest(Guid userId, CheckinResult request)
        {
            SendJsonPut(WaiterV1Prefix + $"/checkinRequests/{userId}/status", request);
        }

        public void ConfirmPrechequeRequest(Guid orderId, PrechequeResult request)
        {
            SendJsonPut(WaiterV1Prefix + $"/orderRequests/{orderId}/precheque", request);
        }

        public void ConfirmOrderRequest(CreateResult request)
        {
            SendJsonPut(WaiterV1Prefix + $"/orderRequests/{request.VelreniaOrderId}/status", request);
        }

        public void ConfirmSubOrderRequest(Guid orderId, SubCreateResult request)
        {
            SendJsonPut(WaiterV1Prefix + $"/orderRequests/{orderId}/subOrder", request);
        }

        public void ConfirmDividingRequest(Guid orderId, DivideResult result)
        {
            SendJsonPut(WaiterV1Prefix + $"/orderRequests/{orderId}/divideFr", result);
        }

        public void ConfirmDeletionRequest(Guid orderId, DeleteResult request)
        {
            SendJsonPut(WaiterV1Prefix + $"/orderRequests/{orderId}/deletion", request);
        }

        public void ConfirmPayOrderRequest(Guid orderId, PayOrderResult request)
        {
            SendJsonPut(WaiterV1Prefix + $"/orderRequests/{orderId}/orderPay", request);
        }

        public void ConfirmSetGuestContactsForOrderRequest(Guid orderId, SetGuestContactsForOrderResult request)
        {
            SendJsonPut(WaiterV1Prefix + $"/orderRequests/{orderId}/setGuestContactsForOrder", request);
        }

        public void ConfirmSendElectronicCheque(Guid orderId, SendElectronicChequeResult request)
        {
            SendJsonPut(WaiterV1Prefix + $"/orderRequests/{orderId}/sendElectronicCheque", request);
        }

        public void UpdateUserInOrder(Guid orderId, UpdateUserInOrder request)
        {
            // Built by hand instead of through SendJsonPut because the flow type also travels in a
            // header, alongside the JSON body that contains it.
            using (var message = new HttpRequestMessage(HttpMethod.Put, WaiterV1Prefix + $"/orders/{orderId}/user"))
            {
                message.Headers.Add(VelreniaHttpHeaders.FlowType, request.FlowType.ToString());
                using (var content = new StringContent(JsonConvert.SerializeObject(request), Encoding.UTF8, JsonMediaType))
                {
                    message.Content = content;

                    using (var response = _defaultHttpClient.SendAsync(message).Result)
                    {
                        response.CustomEnsureSuccessStatusCode();
                    }
                }
            }
        }

        public void UpdateOrderPrechequeTime(Guid orderId, UpdateOrderPrechequeTime request)
        {
            SendJsonPut(WaiterV1Prefix + $"/orders/{orderId}/precheque", request);
        }

        public void DeleteOrder(Guid orderId)
        {
            SendDelete(WaiterV1Prefix + $"/orders/{orderId}/delete");
        }

        public void CloseOrder(Guid orderId)
        {
            SendDelete(WaiterV1Prefix + $"/orders/{orderId}/close");
        }

        public void DivideOrder(OrderDividedEvent request)
        {
            SendJsonPut(WaiterV1Prefix + $"/orders/{request.ParentOrderId}/divide", request);
        }

        public void UpdateOrder(Guid orderId, VelreniaOrder request)
        {
            SendJsonPut(WaiterV1Prefix + $"/orders/{orderId}", request);
        }

        public VelreniaUserProfile GetProfileByPaymentCode(string rpk)
        {
            return GetAndReceiveJson<VelreniaUserProfile>(WaiterV1Prefix + "/users?rpk=" + rpk);
        }

        public void SendEvents(SendPosEventsRequest request)
        {
            SendJsonPost(WaiterV1Prefix + "/events/send", request);
        }

        public void UpdateStopList(StopList request)
        {
            SendJsonPost(WaiterV1Prefix + "/menu/stoplist", request);
        }

        public void SendPaymentMessage(PaymentStartedMessage message)
        {
            SendJsonPost(WaiterV1Prefix + "/payment/start", message);
        }

        public void SendPaymentMessage(PaymentFailedMessage message)
        {
            SendJsonPost(WaiterV1Prefix + "/payment/fail", message);
        }

        public void SendPaymentMessage(PaymentFinishedMessage message)
        {
            SendJsonPost(WaiterV1Prefix + "/payment/finish", message);
        }

        /// <summary>
        /// With compression on, the gzipped menu stream is posted as the single part of a multipart
        /// body to the gzip endpoint, and the method returns early. Otherwise the menu goes as
        /// plain JSON to the fullmenu endpoint. Both paths use the five-minute menu client.
        /// </summary>
        public async Task UpdateFullMenu(MenuUpdate request)
        {
            if (_compressMenu)
            {
                using (var compressed = GzipCompressorHelper.CompressToStream(request))
                using (var content = new StreamContent(compressed))
                using (var multipartContent = new MultipartContent
                {
                    content
                })
                using (var response = await _menuHttpClient.PostAsync(WaiterV1Prefix + "/menu/fullmenu/gzip", multipartContent))
                {
                    response.CustomEnsureSuccessStatusCode();
                    return;
                }
            }

            var json = JsonConvert.SerializeObject(request);
            using (var content = new StringContent(json, Encoding.UTF8, JsonMediaType))
            using (var response = await _menuHttpClient.PostAsync(WaiterV1Prefix + "/menu/fullmenu", content))
            {
                response.CustomEnsureSuccessStatusCode();
            }
        }

        public void SendWaiters(WaitersSyncMessage message)
        {
            SendJsonPost(WaiterV1Prefix + "/waiters/sync", message);
        }

        /// <summary>
        /// Blocks twice, once on the send and once on reading the content, both via .Result. A
        /// failure in either arrives wrapped in an AggregateException.
        /// </summary>
        private TResponseJsonObject GetAndReceiveJson<TResponseJsonObject>(string query)
        {
            using (var message = new HttpRequestMessage(HttpMethod.Get, query))
            {
                using (var response = _defaultHttpClient.SendAsync(message).Result)
                {
                    response.CustomEnsureSuccessStatusCode();
                    return response.EffectiveGetContent<TResponseJsonObject>().Result;
                }
            }
        }

        /// <summary>
        /// Serializes the object with default Newtonsoft settings, posts it on the default client
        /// and blocks on .Result. Only the status is checked; the response body is ignored.
        /// </summary>
        private void SendJsonPost(string query, object jsonSerializableObject)
        {
            using (var content = new StringContent(JsonConvert.SerializeObject(jsonSerializableObject), Encoding.UTF8,
                JsonMediaType))
            {
                using (var response = _defaultHttpClient.PostAsync(query, content).Result)
                {
                    response.CustomEnsureSuccessStatusCode();
                }
            }
        }

        /// <summary>
        /// Same pattern as SendJsonPost, but uses PUT.
        /// </summary>
        private void SendJsonPut(string query, object jsonSerializableObject)
        {
            using (var content = new StringContent(JsonConvert.SerializeObject(jsonSerializableObject), Encoding.UTF8, JsonMediaType))
            using (var response = _defaultHttpClient.PutAsync(query, content).Result)
            {
                response.CustomEnsureSuccessStatusCode();
            }
        }

        /// <summary>
        /// DELETE without a body; the action is encoded in the last path segment, such as delete or
        /// close.
        /// </summary>
        private void SendDelete(string query)
        {
            using (var response = _defaultHttpClient.DeleteAsync(query).Result)
            {
                response.CustomEnsureSuccessStatusCode();
            }
        }

        /// <summary>
        /// HttpClient built with a handler owns that handler, so disposing each client also
        /// disposes its AuthHeadersHandler.
        /// </summary>
        public void Dispose()
        {
            _menuHttpClient.Dispose();
            _defaultHttpClient.Dispose();
            _longPoolingHttpClient.Dispose();
        }
    }
}
