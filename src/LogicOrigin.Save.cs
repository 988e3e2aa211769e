/*
 * Saves this object via the shared Save routine, either buffering it in memory or streaming it
 * straight to the file.
 */
using System;

namespace LogicEngine {
    public partial class clOrigin : BaseObject, ISerializeBin {
        public override void Save(String fileName, ProgressCalc prg = null) {
            if (prg != null) CalcMaxSize(prg);
            Byte[] ret = null;
            using (var param = new FileStringSaver(prg)) {
                // Casting to uint keeps the hash code's text free of a minus sign.
                Save(param, "clOrigin", "42826470C4FB91DA", ((uint)GetHashCode()).ToString(), "");
                ret = param.ToArray();
            }
            // Reached only if saving succeeded, so a failed save writes nothing.
            System.IO.File.WriteAllBytes(fileName, ret);
        }

        public override void SaveStr(String fileName, ProgressCalc prg = null) {
            if (prg != null) CalcMaxSize(prg);

            using (var param = new FileStringSaver(fileName, prg)) {

                Save(param, "clOrigin", "42826470C4FB91DA", ((uint)GetHashCode()).ToString(), "");
            }
        }
    }
}
