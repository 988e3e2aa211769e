using System;
using System.IO;

namespace LogicEngine
{
    /// <seealso cref="LogicEngine.BaseObject" />
    /// <seealso cref="LogicEngine.Interfaces.ISerializeBin" />
    public partial class clOrigin : BaseObject, ISerializeBin
    {
        /// <summary>
        /// Загружает данные из указанного файла
        /// </summary>
        /// <param name="fileName">Имя файла для загрузки.</param>
        /// <param name="prg">Объект отображения прогресса.</param>
        public override void Load(string fileName, ProgressCalc prg = null)
        {
            if (File.Exists(fileName))
            {
                //загружаем в буфер
                Byte[] b = File.ReadAllBytes(fileName);
                using (var f = new FileStringLoader(b, prg))
                {
                    Load(f);
                }
            }
        }

        /// <summary>
        /// Загружает данные из файла по имени.
        /// </summary>
        /// <param name="fileName">Имя файла.</param>
        /// <param name="prg">Объект отображения прогресса.</param>
        public override void LoadStr(string fileName, ProgressCalc prg = null)
        {
            if (File.Exists(fileName))
            {
                using (var f = new FileStringLoader(fileName, prg))
                {
                    Load(f);
                }
            }
        }
    }
}
