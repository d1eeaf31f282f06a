namespace Brarovo.Front.Api.V6Preview4.Devices.ChequeTaskProcessor
{
    using Brarovo.Front.Api.V6Preview4.Attributes.JetBrains;

    using Brarovo.Front.Api.V6Preview4.Data.Device;
    using Brarovo.Front.Api.V6Preview4.Data.Device.Results;
    using Brarovo.Front.Api.V6Preview4.Data.Device.Tasks;
    using Brarovo.Front.Api.V6Preview4.Data.Security;

    /// <summary>
    /// Кассовый чек и z-отчет
    /// </summary>
    public interface IChequeTaskProcessor
    {
        /// <summary>
        /// Идентификатор с которым был зарегистрирован процессор
        /// </summary>
        [NotNull]
        string ProcessorKey { get; }

        #region Методы, которые разделены в связи с невозможностью учитывать Cancel из-за их вызова непосредственно перед оплатой

        /// <summary>
        /// Перед печатью чека
        /// </summary>
        /// <param name="chequeTask"> Задача, параметры, которые будут использоваться для печати </param>
        /// <param name="device"> Кассовый аппарат, на котором будет пробит чек </param>
        /// <param name="chequeExtensions"> Дополнительные методы для кассового чека отчета(инкассация, внесение)</param>
        void BeforeDoCheckAction([NotNull] ChequeTask chequeTask, [NotNull] ICashRegister device, [NotNull] CashRegisterChequeExtensions chequeExtensions);

        #endregion

        #region Реализуются независимо

        /// <summary>
        /// Перед снятием z-отчета
        /// </summary>
        /// <param name="device"> Кассовый аппарат, на котором будет снят z-отчет </param>
        /// <param name="cashRest">Остаток кассы</param>
        /// <param name="authUser">Author</param>
        void BeforeZReport([NotNull] ICashRegister device, decimal cashRest, IUser authUser);

        /// <summary>
        /// Перед снятием х-отчета
        /// </summary>
        /// <param name="device"> Кассовый аппарат, на котором будет снят x-отчет </param>
        /// <param name="authUser">Author</param>
        void BeforeXReport([NotNull] ICashRegister device, IUser authUser);

        /// <summary>
        /// После печати чека
        /// </summary>
        /// <param name="chequeTask"> Задача, параметры, которые будут использоваться для печати </param>
        /// <param name="result"> Результат печати чека, в результате указывается информация о чеке </param>
        /// <param name="device"> Кассовый аппарат, на котором был пробит чек </param>
        void AfterDoCheckAction([NotNull] ChequeTask chequeTask, [NotNull] PostResult result, [NotNull] ICashRegister device);

        /// <summary>
        /// После снятия z-отчета
        /// </summary>
        /// <param name="device"> Кассовый аппарат, на котором был снят z-отчет </param>
        /// <param name="result"> Результат печати, в результате указывается информация о z-отчете </param>
        /// <param name="authUser">Author</param>
        void AfterZReport([NotNull] ICashRegister device, [NotNull] PostResult result, IUser authUser);

        /// <summary>
        /// После снятия x-отчета
        /// </summary>
        /// <param name="device"> Кассовый аппарат, на котором был снят x-отчет </param>
        /// <param name="result"> Результат печати, в результате указывается информация о x-отчете </param>
        void AfterXReport([NotNull] ICashRegister device, [NotNull] PostResult result);

        /// <summary>
        /// После выполнения PayIn
        /// </summary>
        /// <param name="device"> The device.</param>
        /// <param name="sum"> The sum.</param>
        /// <param name="result"> The result.</param>
        void AfterPayIn([NotNull] ICashRegister device, decimal sum, [NotNull] PostResult result);

        /// <summary>
        /// После выполнения PayOut
        /// </summary>
        /// <param name="device"> The device.</param>
        /// <param name="sum"> The sum.</param>
        /// <param name="result"> The result.</param>
        void AfterPayOut([NotNull] ICashRegister device, decimal sum, [NotNull] PostResult result);

        #endregion
    }
}
