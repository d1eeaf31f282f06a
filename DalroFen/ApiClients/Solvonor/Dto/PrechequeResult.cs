namespace DalroFen.ApiClients.Solvonor.Dto
{
    /// <summary>
    /// Sent through SendPrechequeStatus. Readers must handle a null Order when no order was found.
    /// </summary>
    public sealed class PrechequeResult: IRequestResult
    {
        public long RequestIndex { get; set; }
        public string Message { get; set; }
        public RequestStatus Status { get; set; }

        /// <summary>
        /// Найденный на терминале ПО объект заказа. 
        /// Не заполняется, если заказа нет. 
        /// </summary>
        public VelreniaOrder Order { get; set; }
    }
}
