namespace AnyMap.Intermediate
{
    /// <summary>
    /// Аргументы события прогресса задачи
    /// </summary>
    public sealed class ProgressStateEventArgs
    {
        /// <summary>
        /// Название верхней задачи (шаг)
        /// </summary>
        public int CurrentMajor;
        /// <summary>
        /// Диапазон нижней задачи (минимальное значение)
        /// </summary>
        public int MinorMin;
        /// <summary>
        /// Диапазон нижней задачи (максимальное значение)
        /// </summary>
        public int MinorMax;
        /// <summary>
        /// Текущее состояние нижней задачи
        /// </summary>
        public int MinorValue;
        /// <summary>
        /// Конструктор аргументов события прогресса задачи
        /// </summary>
        /// <param name="CurrentMajor">Название верхней задачи (шаг)</param>
        /// <param name="MinorMin">Диапазон нижней задачи (минимальное значение)</param>
        /// <param name="MinorMax">Диапазон нижней задачи (максимальное значение)</param>
        /// <param name="MinorValue">Текущее состояние нижней задачи</param>
        public ProgressStateEventArgs(int CurrentMajor, int MinorMin, int MinorMax, int MinorValue)
        {
            // MinorMin..MinorMax is the sub-task range, and MinorValue is the position within it
            // for step CurrentMajor.
            this.CurrentMajor = CurrentMajor;
            this.MinorMin = MinorMin;
            this.MinorMax = MinorMax;
            this.MinorValue = MinorValue;
        }
    }
}
