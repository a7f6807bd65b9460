// Stand-in for the Unity engine: 4x4 float matrix (column vectors, m<row><column>).
using System;

namespace UnityEngine
{
    public struct Matrix4x4
    {
        public float m00, m01, m02, m03;
        public float m10, m11, m12, m13;
        public float m20, m21, m22, m23;
        public float m30, m31, m32, m33;

        /// <summary>
        /// Private in this stub, unlike Unity, where Matrix4x4.zero is a public static property.
        /// </summary>
        private static Matrix4x4 zero { get { return new Matrix4x4(); } }

        /// <summary>
        /// This indexer and the one by single index are private in this stub. Unity makes both the
        /// [row, column] and the [index] indexers public.
        /// </summary>
        private float this[int row, int column]
        {
            get { return this[row + column * 4]; }
            set { this[row + column * 4] = value; }
        }

        /// <summary>Elements in column order: index = row + column * 4.</summary>
        private float this[int index]
        {
            get
            {
                switch (index)
                {
                    case 0: return m00;
                    case 1: return m10;
                    case 2: return m20;
                    case 3: return m30;
                    case 4: return m01;
                    case 5: return m11;
                    case 6: return m21;
                    case 7: return m31;
                    case 8: return m02;
                    case 9: return m12;
                    case 10: return m22;
                    case 11: return m32;
                    case 12: return m03;
                    case 13: return m13;
                    case 14: return m23;
                    case 15: return m33;
                    default: throw new IndexOutOfRangeException("Invalid matrix index!");
                }
            }
            set
            {
                switch (index)
                {
                    case 0: m00 = value; break;
                    case 1: m10 = value; break;
                    case 2: m20 = value; break;
                    case 3: m30 = value; break;
                    case 4: m01 = value; break;
                    case 5: m11 = value; break;
                    case 6: m21 = value; break;
                    case 7: m31 = value; break;
                    case 8: m02 = value; break;
                    case 9: m12 = value; break;
                    case 10: m22 = value; break;
                    case 11: m32 = value; break;
                    case 12: m03 = value; break;
                    case 13: m13 = value; break;
                    case 14: m23 = value; break;
                    case 15: m33 = value; break;
                    default: throw new IndexOutOfRangeException("Invalid matrix index!");
                }
            }
        }

        /// <summary>Translation, rotation and scale: scales first, then rotates, then moves.</summary>
        public static Matrix4x4 TRS(Vector3 pos, Quaternion q, Vector3 s)
        {
            Vector3 r = q * Vector3.right * s.x;
            Vector3 u = q * Vector3.up * s.y;
            Vector3 f = q * Vector3.forward * s.z;
            Matrix4x4 m = new Matrix4x4();
            m.m00 = r.x; m.m01 = u.x; m.m02 = f.x; m.m03 = pos.x;
            m.m10 = r.y; m.m11 = u.y; m.m12 = f.y; m.m13 = pos.y;
            m.m20 = r.z; m.m21 = u.z; m.m22 = f.z; m.m23 = pos.z;
            m.m33 = 1f;
            return m;
        }

        public Vector3 MultiplyPoint3x4(Vector3 v)
        {
            return new Vector3(
                m00 * v.x + m01 * v.y + m02 * v.z + m03,
                m10 * v.x + m11 * v.y + m12 * v.z + m13,
                m20 * v.x + m21 * v.y + m22 * v.z + m23);
        }

        public static Matrix4x4 operator *(Matrix4x4 a, Matrix4x4 b)
        {
            Matrix4x4 m = new Matrix4x4();
            for (int row = 0; row < 4; row++)
            {
                for (int col = 0; col < 4; col++)
                {
                    float sum = 0f;
                    for (int k = 0; k < 4; k++)
                    {
                        sum += a[row, k] * b[k, col];
                    }
                    m[row, col] = sum;
                }
            }
            return m;
        }

        /// <summary>The inverse by Gauss-Jordan elimination; the zero matrix when there is none.</summary>
        public Matrix4x4 inverse
        {
            get
            {
                double[,] a = new double[4, 8];
                for (int row = 0; row < 4; row++)
                {
                    for (int col = 0; col < 4; col++)
                    {
                        a[row, col] = this[row, col];
                    }
                    a[row, row + 4] = 1.0;
                }
                for (int col = 0; col < 4; col++)
                {
                    int pivot = col;
                    for (int row = col + 1; row < 4; row++)
                    {
                        if (Math.Abs(a[row, col]) > Math.Abs(a[pivot, col]))
                        {
                            pivot = row;
                        }
                    }
                    if (Math.Abs(a[pivot, col]) < 1e-12)
                    {
                        return zero;
                    }
                    for (int k = 0; k < 8; k++)
                    {
                        double t = a[col, k];
                        a[col, k] = a[pivot, k];
                        a[pivot, k] = t;
                    }
                    double d = a[col, col];
                    for (int k = 0; k < 8; k++)
                    {
                        a[col, k] /= d;
                    }
                    for (int row = 0; row < 4; row++)
                    {
                        if (row != col && a[row, col] != 0.0)
                        {
                            double f = a[row, col];
                            for (int k = 0; k < 8; k++)
                            {
                                a[row, k] -= f * a[col, k];
                            }
                        }
                    }
                }
                Matrix4x4 m = new Matrix4x4();
                for (int row = 0; row < 4; row++)
                {
                    for (int col = 0; col < 4; col++)
                    {
                        m[row, col] = (float)a[row, col + 4];
                    }
                }
                return m;
            }
        }
    }
}
