/*
 * Process-wide debug writer: static methods create one shared Debw on demand, and Print sends text
 * either to Debug.Print, once UsarDebug has been called, or to a fixed file opened on the first
 * write.
 */
using System;
using System.Text;
using System.IO;

namespace VALDEVIK.Debw
{
  public class Debw
  {
    private FileStream m_fstream = null;
    private Boolean m_iusedebug = false;

    private static Debw m_debw = null;

    ~Debw()
    {
      if (m_fstream != null)
      {
        m_fstream.Close();
        m_fstream = null;
      }
    }

    static public void Print(String msg)
    {
      VerificarExistencia();
      if (m_debw.m_iusedebug)
        System.Diagnostics.Debug.Print(msg);
      else
      {
        if (m_debw.m_fstream == null)
        {
          // FileMode.Create truncates any existing file, so output starts fresh in each process.
          m_debw.m_fstream = File.Open("C:\\TMP.LST",FileMode.Create);
        }
        byte[] bytes = System.Text.Encoding.Default.GetBytes(msg);
        m_debw.m_fstream.Write(bytes, 0, bytes.Length);
        m_debw.m_fstream.Flush();
      }

    }
    static public void UsarDebug()
    {
      VerificarExistencia();
      m_debw.m_iusedebug = true;
    }
    static public void VerificarExistencia()
    {
      if (m_debw == null)
      {
        m_debw = new Debw();
      }
    }
  }

}
