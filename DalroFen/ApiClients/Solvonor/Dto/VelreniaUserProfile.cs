using System;

namespace DalroFen.ApiClients.Solvonor.Dto
{
    /// <summary>
    /// The phone arrives only in masked form, so this profile cannot supply a full number. Photo is
    /// a link, not image data.
    /// </summary>
    public sealed class VelreniaUserProfile
    {
        /// <summary>
        /// ID пользователя в плазиусе
        /// </summary>
        public Guid UserId { get; set; }

        /// <summary>
        /// Ссылка на фото пользователя в плазиусе (взято из фб или вк)
        /// </summary>
        public string Photo { get; set; }

        /// <summary>
        /// Имя пользователя в плазиусе (в русской транскрипции)
        /// </summary>
        public string FirstName { get; set; }

        /// <summary>
        /// Телефон пользователя в формате <see cref="DalroFen.Helpers.PhoneHelper.MaskPhoneCheckinFormat(string)"/> (81234*****67)
        /// </summary>
        public string MaskedPhone { get; set; }
    };
}
