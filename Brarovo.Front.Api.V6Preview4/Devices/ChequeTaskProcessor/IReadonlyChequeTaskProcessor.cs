namespace Brarovo.Front.Api.V6Preview4.Devices.ChequeTaskProcessor
{
    using Brarovo.Front.Api.V6Preview4.Data.Device;
    using Brarovo.Front.Api.V6Preview4.Data.Security;

    /// <summary>
    /// BeforePayIn и BeforePayOut вызываются до того, как пользователь согласится с суммой,
    /// представленной на кассовом аппарате, т.е. сумма, представленная на кассовом аппарате совпадает с суммой,
    /// представленной на экранах обслуживания, а также сумма операции не формируется в окончательном виде.
    /// </summary>
    public interface IReadonlyChequeTaskProcessor : IChequeTaskProcessor
    {
        /// <summary>
        /// Перед выполнением операции PayIn (внесение).
        /// </summary>
        /// <param name="device">Кассовый аппарат.</param>
        /// <param name="sum">Сумма.</param>
        /// <param name="isCloseSession">Значение, указывающее, выполняется ли внесение для единственной оплаты,
        /// т.е. как первая и последняя опреация для открытой сессии.</param>
        /// <param name="cashier"> Кассир</param>
        void BeforePayIn(ICashRegister device, decimal sum, bool isCloseSession, IUser cashier);

        /// <summary>
        /// Перед выполнением операции PayOut (инкассация).
        /// </summary>
        /// <param name="device"> Кассовый аппарат.</param>
        /// <param name="sum"> Сумма.</param>
        /// <param name="isCloseSession"> Значение, указывающее, выполняется ли инкассация для закрытия сессии
        /// и является последней операцией.</param>
        /// <param name="cashier"> Кассир</param>
        void BeforePayOut(ICashRegister device, decimal sum, bool isCloseSession, IUser cashier);
    }
}
