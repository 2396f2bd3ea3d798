/*
 * Declares a panel type that adds nothing to LJUIPanel beyond its id constructor.
 */
namespace Cymevel.Mercenary2.UI.Show.Panel
{
 public  class LJUIPanelMallBox : LJUIPanel{



 public LJUIPanelMallBox (int id):base(id) 
{

}



}
}
