using System;
using System.Collections.Generic;
namespace Brarovo.Front.Api.V6Preview4.Devices
{
    using Brarovo.Front.Api.V6Preview4.Attributes.JetBrains;

    using Brarovo.Front.Api.V6Preview4.Data.Device;
    using Brarovo.Front.Api.V6Preview4.Data.Device.Results;
    using Brarovo.Front.Api.V6Preview4.Data.Device.Settings;
    using Brarovo.Front.Api.V6Preview4.Data.Device.Tasks;

    /// <summary>
    /// Cash register.
    /// </summary>
    public interface ICashRegister : IDevice
    {
        /// <summary>
        /// Fiscal command to print check
        /// </summary>
        /// <param name="chequeTask"> </param> 
        /// <returns> </returns>
        [NotNull]
        CashRegisterResult DoCheque([NotNull] ChequeTask chequeTask);

        /// <summary>
        /// Cash register data
        /// </summary>
        /// <returns> </returns>
        [NotNull]
        CashRegisterResult GetCashRegisterData();

        /// <summary>
        /// Fiscal zero report
        /// </summary>
        /// <returns> </returns>
        [NotNull]
        CashRegisterResult DoZReport([CanBeNull] string cashierName, [CanBeNull] string cashierTaxpayerId, bool printEklzReport);

        /// <summary>
        /// Fiscal status
        /// </summary>
        /// <param name="statusFields"> </param>
        /// <returns> </returns>
        [NotNull]
        CashRegisterStatus GetCashRegisterStatus([NotNull] IReadOnlyCollection<CashRegisterStatusField> statusFields);

        /// <summary>
        /// Fiscal x-report
        /// </summary>
        /// <returns> </returns>
        [NotNull]
        CashRegisterResult DoXReport([CanBeNull] string cashierName, [CanBeNull] string cashierTaxpayerId);

        /// <summary>
        /// Print text
        /// </summary>
        void PrintText(string text, Guid cashierId, [CanBeNull] string cashierName);

        /// <summary>
        /// Fiscal open session
        /// </summary>
        void DoOpenSession([CanBeNull] string cashierName, [CanBeNull] string cashierTaxpayerId);

        /// <summary>
        /// PayIn
        /// </summary>
        /// <param name="sum"> </param>
        /// <param name="cashierId"></param>
        /// <returns> </returns>
        [NotNull]
        CashRegisterResult DoPayIn(decimal sum, Guid cashierId);

        /// <summary>
        /// PayOut
        /// </summary>
        /// <param name="sum"> </param>
        /// <param name="cashierId"></param>
        /// <returns> </returns>
        [NotNull]
        CashRegisterResult DoPayOut(decimal sum, Guid cashierId);

        /// <summary>
        /// Opens cash drawers
        /// </summary>
        void OpenDrawer([CanBeNull] string cashierName, [CanBeNull] string cashierTaxpayerId);

        /// <summary>
        /// Drawer state
        /// </summary>
        bool IsDrawerOpened();

        /// <summary>
        /// Query info
        /// </summary>
        /// <returns> </returns>
        [NotNull]
        QueryInfoResult GetQueryInfo();

        /// <summary>
        /// Direct IO fiscal command.
        /// </summary>
        [NotNull]
        DirectIoResult DirectIo([NotNull] CommandExecute execute);

        /// <summary>
        /// Takes a BillTask rather than a ChequeTask. The task must not be null, and a
        /// CashRegisterResult is always returned, so callers need no null check.
        /// </summary>
        [NotNull]
        CashRegisterResult DoBillCheque([NotNull] BillTask billTask);

        /// <summary>
        /// Takes a non-null CorrectionTask. Unlike DoCheque, this returns no CashRegisterResult, so
        /// any failure cannot be reported through a return value.
        /// </summary>
        void DoCorrection([NotNull] CorrectionTask task);

        /// <summary>
        /// The delay is a TimeSpan, so its unit is part of the value: TimeSpan.FromSeconds(30) is
        /// 300,000,000 ticks.
        /// </summary>
        void CustomerDisplayIdle(TimeSpan timeToIdle);

        /// <summary>
        /// The text task must not be null. Like DoCorrection, this returns nothing, so callers get
        /// no result object for the display update.
        /// </summary>
        void CustomerDisplayText([NotNull] CustomerDisplayTextTask task);

        /// <summary>
        /// Returns driver specific parameters
        /// </summary>
        [NotNull]
        CashRegisterDriverParameters GetCashRegisterDriverParameters();
    }

    /// <summary>
    /// Фабрика создания кассового аппарата.
    /// </summary>
    public interface ICashRegisterFactory : IDeviceFactory
    {
        /// <summary>
        /// Метод создания экземпляра кассового аппарата.
        /// </summary>
        /// <param name="deviceId">Уникальный идентификатор кассового аппарата.</param>
        /// <param name="settings">Настройки кассового аппарата.</param>
        /// <returns> Экземпляр кассового аппарата. </returns>
        [NotNull]
        ICashRegister Create(Guid deviceId, [NotNull] CashRegisterSettings settings);
    }
}
