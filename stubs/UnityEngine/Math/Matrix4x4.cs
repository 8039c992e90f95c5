// Stand-in for UnityEngine's Matrix4x4 (Unity engine is not on this machine).
using System;

namespace UnityEngine
{
    public struct Matrix4x4
    {
        public float m00, m01, m02, m03, m10, m11, m12, m13, m20, m21, m22, m23, m30, m31, m32, m33;

        public float this[int row, int column]
        {
            get
            {
                // The flat index here is row*4+column, while Unity computes row+column*4 and
                // throws when that falls outside 0..15. So here an out-of-range pair whose sum
                // still lands in 0..15 reads another element instead of throwing: [0,5] gives m11,
                // where Unity throws.
                switch (row * 4 + column)
                {
                    case 0: return m00;
                    case 1: return m01;
                    case 2: return m02;
                    case 3: return m03;
                    case 4: return m10;
                    case 5: return m11;
                    case 6: return m12;
                    case 7: return m13;
                    case 8: return m20;
                    case 9: return m21;
                    case 10: return m22;
                    case 11: return m23;
                    case 12: return m30;
                    case 13: return m31;
                    case 14: return m32;
                    case 15: return m33;
                    default: throw new IndexOutOfRangeException("Invalid matrix index!");
                }
            }
            set
            {
                // Writes use the same index rule, so [1,-1] sets m03 here where Unity throws.
                // SetColumn(4) therefore writes m10, m20 and m30 before its fourth write throws,
                // while in Unity the first write already throws.
                switch (row * 4 + column)
                {
                    case 0: m00 = value; break;
                    case 1: m01 = value; break;
                    case 2: m02 = value; break;
                    case 3: m03 = value; break;
                    case 4: m10 = value; break;
                    case 5: m11 = value; break;
                    case 6: m12 = value; break;
                    case 7: m13 = value; break;
                    case 8: m20 = value; break;
                    case 9: m21 = value; break;
                    case 10: m22 = value; break;
                    case 11: m23 = value; break;
                    case 12: m30 = value; break;
                    case 13: m31 = value; break;
                    case 14: m32 = value; break;
                    case 15: m33 = value; break;
                    default: throw new IndexOutOfRangeException("Invalid matrix index!");
                }
            }
        }

        public static Matrix4x4 identity
        {
            get
            {
                Matrix4x4 r = new Matrix4x4();
                r[0, 0] = 1f;
                r[1, 1] = 1f;
                r[2, 2] = 1f;
                r[3, 3] = 1f;
                return r;
            }
        }

        public static Matrix4x4 TRS(Vector3 pos, Quaternion q, Vector3 s)
        {
            Vector3 cx = q * new Vector3(s.x, 0f, 0f);
            Vector3 cy = q * new Vector3(0f, s.y, 0f);
            Vector3 cz = q * new Vector3(0f, 0f, s.z);
            Matrix4x4 r = new Matrix4x4();
            r.SetColumn(0, new Vector4(cx.x, cx.y, cx.z, 0f));
            r.SetColumn(1, new Vector4(cy.x, cy.y, cy.z, 0f));
            r.SetColumn(2, new Vector4(cz.x, cz.y, cz.z, 0f));
            r.SetColumn(3, new Vector4(pos.x, pos.y, pos.z, 1f));
            return r;
        }

        public Vector4 GetColumn(int index)
        {
            return new Vector4(this[0, index], this[1, index], this[2, index], this[3, index]);
        }

        public void SetColumn(int index, Vector4 column)
        {
            this[0, index] = column.x;
            this[1, index] = column.y;
            this[2, index] = column.z;
            this[3, index] = column.w;
        }

        public Matrix4x4 inverse
        {
            get
            {
                // Gauss-Jordan elimination with partial pivoting; a singular matrix gives zero.
                double[,] a = new double[4, 8];
                for (int i = 0; i < 4; i++)
                {
                    for (int j = 0; j < 4; j++)
                    {
                        a[i, j] = this[i, j];
                    }
                    a[i, i + 4] = 1.0;
                }
                for (int c = 0; c < 4; c++)
                {
                    int p = c;
                    for (int i = c + 1; i < 4; i++)
                    {
                        if (Math.Abs(a[i, c]) > Math.Abs(a[p, c]))
                        {
                            p = i;
                        }
                    }
                    if (Math.Abs(a[p, c]) < 1e-12)
                    {
                        return new Matrix4x4();
                    }
                    for (int j = 0; j < 8; j++)
                    {
                        double t = a[c, j];
                        a[c, j] = a[p, j];
                        a[p, j] = t;
                    }
                    double d = a[c, c];
                    for (int j = 0; j < 8; j++)
                    {
                        a[c, j] /= d;
                    }
                    for (int i = 0; i < 4; i++)
                    {
                        if (i != c)
                        {
                            double f = a[i, c];
                            for (int j = 0; j < 8; j++)
                            {
                                a[i, j] -= f * a[c, j];
                            }
                        }
                    }
                }
                Matrix4x4 r = new Matrix4x4();
                for (int i = 0; i < 4; i++)
                {
                    for (int j = 0; j < 4; j++)
                    {
                        r[i, j] = (float)a[i, j + 4];
                    }
                }
                return r;
            }
        }

        public static Matrix4x4 operator *(Matrix4x4 a, Matrix4x4 b)
        {
            Matrix4x4 r = new Matrix4x4();
            for (int i = 0; i < 4; i++)
            {
                for (int j = 0; j < 4; j++)
                {
                    float s = 0f;
                    for (int k = 0; k < 4; k++)
                    {
                        s += a[i, k] * b[k, j];
                    }
                    r[i, j] = s;
                }
            }
            return r;
        }
    }
}
