/*
 * Builds a Vector3 from chosen components of a Vector4, scales it per axis by _factor, raises
 * OnConvert with the result and returns it. The Axis enum lists all 64 orderings of three letters
 * drawn from x, y, z and w. ConvertWithoutReturn only calls Convert, so both entry points
 * broadcast the same scaled value.
 */
using UnityEngine;
using UnityEngine.Events;

namespace Framework.Utils.Convert
{
    public class ConvertVector4ToVector3 : MonoBehaviour
    {
        #region Fields

        [SerializeField]
        private Vector3 _factor = new Vector3(1, 1, 1);

        /// <summary>
        /// Left at default the enum is xxx, its first member, so an unconfigured component copies
        /// value.x into all three components.
        /// </summary>
        [SerializeField]
        private ConvertVector4ToVector3.Axis _axis = default;

        #endregion Fields

        #region Fields

        /// <summary>
        /// Being public, Unity serializes it and shows it in the Inspector; Convert invokes it on
        /// every call with the scaled result.
        /// </summary>
        public UnityEvent<Vector3> OnConvert;

        #endregion Fields

        #region Methods

        /// <summary>
        /// Discards Convert's return value to give a void method, the form that UnityEvent
        /// listeners take in the Inspector.
        /// </summary>
        public void ConvertWithoutReturn(Vector4 value)
        {
            Convert(value);
        }

        public Vector3 Convert(Vector4 value)
        {
            Vector3 result;

            switch (_axis)
            {
                // Every named member has its own case, so this is reached only by integer values
                // outside the enum, such as (Axis)64, which produce zero.
                default:
                    result = Vector3.zero;
                    break;

                // Each case reads the Axis name left to right: the first letter picks the source
                // of result.x, the second of result.y and the third of result.z.
                case Axis.xxx:
                    result = new Vector3(value.x, value.x, value.x);
                    break;

                case Axis.xxy:
                    result = new Vector3(value.x, value.x, value.y);
                    break;

                case Axis.xxz:
                    result = new Vector3(value.x, value.x, value.z);
                    break;

                case Axis.xxw:
                    result = new Vector3(value.x, value.x, value.w);
                    break;

                case Axis.xyx:
                    result = new Vector3(value.x, value.y, value.x);
                    break;

                case Axis.xyy:
                    result = new Vector3(value.x, value.y, value.y);
                    break;

                // Copies the first three components and drops w, a plain truncation.
                case Axis.xyz:
                    result = new Vector3(value.x, value.y, value.z);
                    break;

                case Axis.xyw:
                    result = new Vector3(value.x, value.y, value.w);
                    break;

                case Axis.xzx:
                    result = new Vector3(value.x, value.z, value.x);
                    break;

                case Axis.xzy:
                    result = new Vector3(value.x, value.z, value.y);
                    break;

                case Axis.xzz:
                    result = new Vector3(value.x, value.z, value.z);
                    break;

                case Axis.xzw:
                    result = new Vector3(value.x, value.z, value.w);
                    break;

                case Axis.xwx:
                    result = new Vector3(value.x, value.w, value.x);
                    break;

                case Axis.xwy:
                    result = new Vector3(value.x, value.w, value.y);
                    break;

                case Axis.xwz:
                    result = new Vector3(value.x, value.w, value.z);
                    break;

                case Axis.xww:
                    result = new Vector3(value.x, value.w, value.w);
                    break;

                // Cases starting with y take value.y as result.x; yzx with (1, 2, 3, 4) gives (2,
                // 3, 1).
                case Axis.yxx:
                    result = new Vector3(value.y, value.x, value.x);
                    break;

                case Axis.yxy:
                    result = new Vector3(value.y, value.x, value.y);
                    break;

                case Axis.yxz:
                    result = new Vector3(value.y, value.x, value.z);
                    break;

                case Axis.yxw:
                    result = new Vector3(value.y, value.x, value.w);
                    break;

                case Axis.yyx:
                    result = new Vector3(value.y, value.y, value.x);
                    break;

                case Axis.yyy:
                    result = new Vector3(value.y, value.y, value.y);
                    break;

                case Axis.yyz:
                    result = new Vector3(value.y, value.y, value.z);
                    break;

                case Axis.yyw:
                    result = new Vector3(value.y, value.y, value.w);
                    break;

                case Axis.yzx:
                    result = new Vector3(value.y, value.z, value.x);
                    break;

                case Axis.yzy:
                    result = new Vector3(value.y, value.z, value.y);
                    break;

                case Axis.yzz:
                    result = new Vector3(value.y, value.z, value.z);
                    break;

                case Axis.yzw:
                    result = new Vector3(value.y, value.z, value.w);
                    break;

                case Axis.ywx:
                    result = new Vector3(value.y, value.w, value.x);
                    break;

                case Axis.ywy:
                    result = new Vector3(value.y, value.w, value.y);
                    break;

                case Axis.ywz:
                    result = new Vector3(value.y, value.w, value.z);
                    break;

                case Axis.yww:
                    result = new Vector3(value.y, value.w, value.w);
                    break;

                // Cases starting with z put the third component first; zyx reverses the first
                // three, turning (1, 2, 3, 4) into (3, 2, 1).
                case Axis.zxx:
                    result = new Vector3(value.z, value.x, value.x);
                    break;

                case Axis.zxy:
                    result = new Vector3(value.z, value.x, value.y);
                    break;

                case Axis.zxz:
                    result = new Vector3(value.z, value.x, value.z);
                    break;

                case Axis.zxw:
                    result = new Vector3(value.z, value.x, value.w);
                    break;

                case Axis.zyx:
                    result = new Vector3(value.z, value.y, value.x);
                    break;

                case Axis.zyy:
                    result = new Vector3(value.z, value.y, value.y);
                    break;

                case Axis.zyz:
                    result = new Vector3(value.z, value.y, value.z);
                    break;

                case Axis.zyw:
                    result = new Vector3(value.z, value.y, value.w);
                    break;

                case Axis.zzx:
                    result = new Vector3(value.z, value.z, value.x);
                    break;

                case Axis.zzy:
                    result = new Vector3(value.z, value.z, value.y);
                    break;

                case Axis.zzz:
                    result = new Vector3(value.z, value.z, value.z);
                    break;

                case Axis.zzw:
                    result = new Vector3(value.z, value.z, value.w);
                    break;

                case Axis.zwx:
                    result = new Vector3(value.z, value.w, value.x);
                    break;

                case Axis.zwy:
                    result = new Vector3(value.z, value.w, value.y);
                    break;

                case Axis.zwz:
                    result = new Vector3(value.z, value.w, value.z);
                    break;

                case Axis.zww:
                    result = new Vector3(value.z, value.w, value.w);
                    break;

                // Cases starting with w put the fourth component first; wxy with (1, 2, 3, 4)
                // gives (4, 1, 2).
                case Axis.wxx:
                    result = new Vector3(value.w, value.x, value.x);
                    break;

                case Axis.wxy:
                    result = new Vector3(value.w, value.x, value.y);
                    break;

                case Axis.wxz:
                    result = new Vector3(value.w, value.x, value.z);
                    break;

                case Axis.wxw:
                    result = new Vector3(value.w, value.x, value.w);
                    break;

                case Axis.wyx:
                    result = new Vector3(value.w, value.y, value.x);
                    break;

                case Axis.wyy:
                    result = new Vector3(value.w, value.y, value.y);
                    break;

                case Axis.wyz:
                    result = new Vector3(value.w, value.y, value.z);
                    break;

                case Axis.wyw:
                    result = new Vector3(value.w, value.y, value.w);
                    break;

                case Axis.wzx:
                    result = new Vector3(value.w, value.z, value.x);
                    break;

                case Axis.wzy:
                    result = new Vector3(value.w, value.z, value.y);
                    break;

                case Axis.wzz:
                    result = new Vector3(value.w, value.z, value.z);
                    break;

                case Axis.wzw:
                    result = new Vector3(value.w, value.z, value.w);
                    break;

                case Axis.wwx:
                    result = new Vector3(value.w, value.w, value.x);
                    break;

                case Axis.wwy:
                    result = new Vector3(value.w, value.w, value.y);
                    break;

                case Axis.wwz:
                    result = new Vector3(value.w, value.w, value.z);
                    break;

                // Copies w into all three components, so (1, 2, 3, 4) gives (4, 4, 4).
                case Axis.www:
                    result = new Vector3(value.w, value.w, value.w);
                    break;
            }

            // Worked example: axis xzw, value (1, 2, 3, 4) and factor (2, 1, -1) give (1, 3, 4)
            // and then (2, 3, -4).
            result = new Vector3(result.x * _factor.x, result.y * _factor.y, result.z * _factor.z);

            // Fires before returning, so listeners see the scaled value, and calling Convert from
            // code raises the event too.
            OnConvert?.Invoke(result);

            return result;
        }

        #endregion Methods

        /// <summary>
        /// Unity saves enum fields as their integer value, so reordering or inserting members
        /// changes which axis already saved components load with.
        /// </summary>
        public enum Axis
        {
            /// <summary>
            /// Members count up with the last letter changing fastest, so with x = 0, y = 1, z = 2
            /// and w = 3 a member's value is 16 × first + 4 × second + third; xzw is 11 and www is
            /// 63.
            /// </summary>
            xxx,
            xxy,
            xxz,
            xxw,
            xyx,
            xyy,
            xyz,
            xyw,
            xzx,
            xzy,
            xzz,
            xzw,
            xwx,
            xwy,
            xwz,
            xww,
            yxx,
            yxy,
            yxz,
            yxw,
            yyx,
            yyy,
            yyz,
            yyw,
            yzx,
            yzy,
            yzz,
            yzw,
            ywx,
            ywy,
            ywz,
            yww,
            zxx,
            zxy,
            zxz,
            zxw,
            zyx,
            zyy,
            zyz,
            zyw,
            zzx,
            zzy,
            zzz,
            zzw,
            zwx,
            zwy,
            zwz,
            zww,
            wxx,
            wxy,
            wxz,
            wxw,
            wyx,
            wyy,
            wyz,
            wyw,
            wzx,
            wzy,
            wzz,
            wzw,
            wwx,
            wwy,
            wwz,
            www
        }
    }
}
