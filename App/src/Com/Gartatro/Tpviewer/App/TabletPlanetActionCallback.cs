namespace Com.Gartatro.Tpviewer.App
{
    abstract public partial class TabletPlanetActionCallback { }
}
