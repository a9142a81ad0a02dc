/*
 * Holds one error message and an integer identifier, both set by the constructor.
 */
namespace VALDEVIK.BELSAVIK.Exportador
{
    public class ClasseErros
    {
        public string erro = "";
        public int ID = 0;

        public ClasseErros(int ID, string erro)
        {
            this.ID = ID;
            this.erro = erro;
        }
    }//end class ClasseErros
}//end namespace
