namespace Brarovo.Front.Api.V6Preview4.Devices.ChequeTaskProcessor
{
    using Brarovo.Front.Api.V6Preview4.Data.Device;
    using Brarovo.Front.Api.V6Preview4.Data.Security;

    /// <summary>
    /// Возможность изменить сумму между согласием с пользователем, представленной на кассовом аппарате и
    /// суммой, представленной на экраннах обслуживания.
    /// </summary>
    public interface IEditableChequeTaskProcessor : IChequeTaskProcessor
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
        /// <param name="cashier"> Кассир</param>
        void BeforePayOut(ICashRegister device, decimal sum, IUser cashier);
        
        /// <summary>
        /// Перед выполнением операции PayOut (инкассация), когда выполняется закрытие сессии на кассовом аппарате.
        /// </summary>
        /// <param name="device"> Кассовый аппарат.</param>
        /// <param name="opeationSum">  Сумма операции.</param>
        /// <param name="estimatedSum"> Ожидаемая сумма на кассе.</param>
        /// <param name="cashier"> Кассир</param>
        void BeforePayOutSessionClosed(ICashRegister device, decimal opeationSum, ref decimal estimatedSum, IUser cashier);
    }
}
