/*
 * Tests ListadoDataProvider's lookup lists through its shared Instance. Each list is read as the
 * DataSet table "TABLE", and rows are found by their DESCRIPCION.
 */
using System;
using System.Data;
using System.Linq;
using CV4.Core.Enums;
using CV4.Data.DataProvider;
using Xunit;

namespace CV4.Tests
{
    public class ListadoTests
    {
        private readonly ListadoDataProvider _listados = ListadoDataProvider.Instance;

        private int IdOf(Listado type, string descripcion)
        {
            // Returns 0 when no row has that description; the tests use this to show that a name
            // is gone.
            var row = _listados.GetListado(type).Tables["TABLE"].Rows.Cast<DataRow>().FirstOrDefault(r => (string)r["DESCRIPCION"] == descripcion);
            return row == null ? 0 : Convert.ToInt32(row["ID"]);
        }

        [Fact]
        public void GetListado_ConceptosIsAjusteCargo()
        {
            Assert.True(IdOf(Listado.AjusteCargo, "Consulta") > 0);
            // Conceptos and AjusteCargo give the same id for "Consulta", so both read the same
            // list.
            Assert.Equal(IdOf(Listado.AjusteCargo, "Consulta"), IdOf(Listado.Conceptos, "Consulta"));
            // An enum value with no list behind it gives a DataSet with no tables.
            Assert.Empty(_listados.GetListado((Listado)99).Tables);
        }

        [Theory]
        [InlineData(Listado.AjusteCargo)]
        [InlineData(Listado.TipoCargo)]
        [InlineData(Listado.Categoria)]
        [InlineData(Listado.FormaPago)]
        public void AddAndSave_EachList(Listado type)
        {
            var name = "L" + Guid.NewGuid().ToString("N").Substring(0, 8);
            // The apostrophe is removed on insert. For example, "L1a2b3c4d'x" is stored and found
            // as "L1a2b3c4dx".
            Assert.True(_listados.Add(type, name + "'x"));
            var id = IdOf(type, name + "x");
            Assert.True(id > 0);

            // Save renames the row but keeps its id, so the old name is no longer found.
            Assert.True(_listados.Save(type, id, name + "-y"));
            Assert.Equal(id, IdOf(type, name + "-y"));
            Assert.Equal(0, IdOf(type, name + "x"));
        }

        [Fact]
        public void Delete_OnlyCategoria()
        {
            var name = "C" + Guid.NewGuid().ToString("N").Substring(0, 8);
            _listados.Add(Listado.Categoria, name);
            Assert.True(_listados.Delete(Listado.Categoria, IdOf(Listado.Categoria, name)));
            Assert.Equal(0, IdOf(Listado.Categoria, name));

            Assert.True(_listados.CanBeDeleted(Listado.Categoria));
            // Categoria is the only one of the four lists that CanBeDeleted allows.
            Assert.DoesNotContain(new[] { Listado.AjusteCargo, Listado.TipoCargo, Listado.FormaPago }, _listados.CanBeDeleted);
        }
    }
}
