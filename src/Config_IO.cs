using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace MotoTRBO_OpenTrack
{
    // LandMarks.cfgs in the working folder: one landmark a line, "number;lat;lng;name;image".
    public class Config_IO
    {
        private const string Arquivo_Cfgs = "LandMarks.cfgs";

        public List<string> Abre_Cfgs()
        {
            if (!File.Exists(Arquivo_Cfgs)) return new List<string>();
            return File.ReadAllLines(Arquivo_Cfgs).ToList();
        }

        public void Salva_Cfgs(string Linha)
        {
            File.AppendAllText(Arquivo_Cfgs, Linha + "\r\n");
        }

        // Removes the line whose first field is Numero; false when there is none.
        public bool ApagaLinhaCfgs(string Numero)
        {
            List<string> Linhas = Abre_Cfgs();
            int Apagadas = Linhas.RemoveAll(Linha => Linha.Split(';')[0] == Numero);
            if (Apagadas == 0) return false;
            File.WriteAllLines(Arquivo_Cfgs, Linhas);
            return true;
        }
    }
}
