#define JETBRAINS_ANNOTATIONS

using System;
using System.Collections.Generic;
using Brarovo.Front.Api.V6Preview4.Attributes.JetBrains;
using Brarovo.Front.Api.V6Preview4.Data.Organization.Sections;
using Brarovo.Front.Api.V6Preview4.Editors;
using Brarovo.Front.Api.V6Preview4.Editors.Stubs;

namespace Brarovo.Front.Api.V6Preview4.Extensions
{
    /// <summary>
    /// Single-table shortcuts over IEditSession. Each one wraps the table in a new one-element list
    /// and forwards the call.
    /// </summary>
    [PublicAPI]
    public static class EditSessionExtensions
    {
        /// <summary>
        /// Добавляет в редактор стаб заказа на основании стола <paramref name="table"/>
        /// </summary>
        /// <param name="editSession">Объект сеанса редактирования</param>
        /// <param name="table">Стол</param>
        /// <returns>Стаб заказа</returns>
        [PublicAPI, NotNull]
        public static INewOrderStub CreateOrder([NotNull] this IEditSession editSession, [CanBeNull] ITable table)
        {
            if(editSession == null)
                throw new ArgumentNullException("editSession");
            // A null table becomes a null list, not a list holding null. The second argument is
            // always null here.
            return editSession.CreateOrder(table != null ? new List<ITable>{table} : null, null);
        }

        /// <summary>
        /// Добавляет в редактор стаб бронирования на основании стола <paramref name="table"/>
        /// </summary>
        /// <param name="editSession">Объект сеанса редактирования</param>
        /// <param name="estimatedStartTime">Ожидаемое время начала обслуживания</param>
        /// <param name="client">Клиент</param>
        /// <param name="table">Стол</param>
        /// <returns>Стаб бронирования</returns>
        [PublicAPI, NotNull]
        public static INewReserveStub CreateReserve([NotNull] this IEditSession editSession, DateTime estimatedStartTime, [NotNull] IClientStub client, [NotNull] ITable table)
        {
            if(editSession == null)
                throw new ArgumentNullException("editSession");
            // Only editSession and table are checked here; client is forwarded unchecked.
            if(table == null)
                throw new ArgumentNullException("table");
            
            // A fresh list is built on every call, so the editor never shares a list with the
            // caller.
            return editSession.CreateReserve(estimatedStartTime, client, new List<ITable>{table});
        }
        
        /// <summary>
        /// Добавляет в редактор стаб банкета на основании стола <paramref name="table"/>
        /// </summary>
        /// <param name="editSession">Объект сеанса редактирования</param>
        /// <param name="estimatedStartTime">Ожидаемое время начала обслуживания</param>
        /// <param name="client">Клиент</param>
        /// <param name="table">Стол</param>
        /// <returns>Стаб банкета</returns>
        [PublicAPI, NotNull]
        public static INewReserveStub CreateBanquet([NotNull] this IEditSession editSession, DateTime estimatedStartTime, [NotNull] IClientStub client, [NotNull] ITable table)
        {
            if(editSession == null)
                throw new ArgumentNullException("editSession");
            if(table == null)
                throw new ArgumentNullException("table");
            
            // Same wrapping as CreateReserve, but the list goes to CreateBanquet.
            return editSession.CreateBanquet(estimatedStartTime, client, new List<ITable>{table});
        }
        
        /// <summary>
        /// Изменяет стол бронирования.
        /// </summary>
        /// <param name="editSession">Объект сеанса редактирования</param>
        /// <param name="table">Пересаживаемый стол</param>
        /// <param name="reserve">Целевое бронирование</param>
        [PublicAPI]
        public static void ChangeReserveTable(
            [NotNull] this IEditSession editSession,
            [NotNull] ITable table,
            [NotNull] IReserveStub reserve)
        {
            if(editSession == null)
                throw new ArgumentNullException("editSession");
            if(table == null)
                throw new ArgumentNullException("table");
            
            // Sends a one-element table list to ChangeReserveTables. reserve itself is not checked
            // here.
            editSession.ChangeReserveTables(new List<ITable>{table}, reserve);
        }
    
    }
}
