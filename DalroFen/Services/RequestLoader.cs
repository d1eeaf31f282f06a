/*
 * Polls the API client in a background loop for new check-in, precheque and order requests and
 * hands each one to its processor. Each poll sends the processors' current Index values as
 * offsets. CheckinRequestProcessor, for one, raises its Index as requests arrive. Dispose cancels
 * the token, passes the loop task to IgnoreExceptions with the logger, then disposes the token
 * source.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using DalroFen.ApiClients.Solvonor;
using DalroFen.ApiClients.Solvonor.Dto;
using DalroFen.Helpers;

namespace DalroFen.Services
{
    internal sealed class RequestLoader : IDisposable
    {
        private readonly IApiClient _client;
        private readonly CheckinRequestProcessor _checkinRequestProcessor;
        private readonly PrechequeRequestProcessor _prechequeRequestProcessor;
        private readonly OrderRequestProcessor _orderRequestProcessor;
        private readonly Task _loadingTask;
        private readonly CancellationTokenSource _cts;
        private readonly CancellationToken _token;
        public ILog Log { private get; set; } = NullLogger.Instance;

        public RequestLoader(IApiClient client, CheckinRequestProcessor checkinRequestProcessor,
            PrechequeRequestProcessor prechequeRequestProcessor, OrderRequestProcessor orderRequestProcessor)
        {
            _client = client;
            _checkinRequestProcessor = checkinRequestProcessor;
            _prechequeRequestProcessor = prechequeRequestProcessor;
            _orderRequestProcessor = orderRequestProcessor;
            _cts = new CancellationTokenSource();
            _token = _cts.Token;
            // The loop starts during construction, so the processors must be ready before the
            // loader is built.
            _loadingTask = Task.Factory.StartNew<Task>(LoadingLoop, TaskCreationOptions.LongRunning);
        }

        private async Task LoadingLoop()
        {
            while (!_token.IsCancellationRequested)
            {
                // Each pass waits one second before polling. This Delay sits outside the try, so
                // cancellation during the wait ends the loop by throwing.
                await Task.Delay(1000, _token);
                try
                {
                    var proposedEvents = await _client.PollAllRequests(new EventOffsets
                    {
                        PrechequeIndex = _prechequeRequestProcessor.Index,
                        CheckinIndex = _checkinRequestProcessor.Index,
                        OrderRequestsIndex = _orderRequestProcessor.Index
                    });
                    // Because of the ?. operator, a null array adds nothing, just like an empty
                    // one: null compared with 0 is false.
                    if (proposedEvents.CheckinRequests?.Length > 0)
                    {
                        foreach (var checkinRequest in proposedEvents.CheckinRequests)
                        {
                            _checkinRequestProcessor.AddToProcessing(checkinRequest);
                        }
                    }

                    if (proposedEvents.PrechequeRequests?.Length > 0)
                    {
                        foreach (var prechequeRequest in proposedEvents.PrechequeRequests)
                        {
                            _prechequeRequestProcessor.AddToProcessing(prechequeRequest);
                        }
                    }
                    if (proposedEvents.OrderRequests?.Length > 0)
                    {
                        foreach (var orderRequest in proposedEvents.OrderRequests)
                        {
                            _orderRequestProcessor.AddToProcessing(orderRequest);
                        }
                    }
                }
                catch (Exception e)
                {
                    // An error that follows cancellation ends the loop without being logged.
                    if (_token.IsCancellationRequested)
                    {
                        return;
                    }
                    Log.Error("RequestProcessor RequestLoader main loop error", e);
                    // After a logged error the loop waits an extra second, so failing polls are at
                    // least two seconds apart.
                    await Task.Delay(1000, _token);
                }
            }
        }

        public void Dispose()
        {
            // Cancel comes first, so the loop can see the token before the task goes to
            // IgnoreExceptions and the source is disposed.
            _cts.Cancel();
            _loadingTask.IgnoreExceptions(Log);
            _cts.Dispose();
        }
    }
}
