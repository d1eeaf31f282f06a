namespace DalroFen.Services
{
    /// <summary>
    /// Going by their comments, these tags form three groups: item splitting (pair, fill, f0, f1,
    /// f2, split), text size (symbols, fit) and text alignment (left, right, np).
    /// </summary>
    public static class Tags
    {
        /// <summary>
        /// Разделение позиций: неделимое 
        /// </summary>
        public const string Pair = "pair";

        /// <summary>
        /// Разделение позиций: заполнять как получится
        /// </summary>
        public const string Fill = "fill";
        /// <summary>
        /// Разделение позиций: только фуршетная часть
        /// </summary>
        public const string F0 = "f0";

        /// <summary>
        /// Разделение позиций: одна порция на одного гостя
        /// </summary>
        public const string F1 = "f1";

        /// <summary>
        /// Разделение позиций: 2+ порций
        /// </summary>
        public const string F2 = "f2";

        /// <summary>
        /// Разделение позиций: разрешить деление - ручное/напополам и пр.
        /// </summary>
        public const string Split = "split";

        /// <summary>
        /// Размер текста: достаточно символов
        /// </summary>
        public const string Symbols = "symbols";

        /// <summary>
        /// Выравнивание текста: влево
        /// </summary>
        public const string Left = "left";
        
        /// <summary>
        /// Выравнивание текста: вправо
        /// </summary>
        public const string Right = "right";
        
        /// <summary>
        /// Размер текста: влезает
        /// </summary>
        public const string Fit = "fit";
        
        /// <summary>
        /// Выравнивание текста: не печатать, используется при отправке статуса платежей в группу пользователей
        /// </summary>
        public const string Np = "np";
    }
}
