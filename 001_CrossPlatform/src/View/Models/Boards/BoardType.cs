/*
 * Seven board kinds, implicitly numbered zero through six in declared order.
 */
namespace BLEApp.CrossPlatform.View.Models.Boards
{
    public enum BoardType
    {
        LoadingBoard,
        MainBoard,
        ExpansionSlot,
        OutputExpansionSlot,
        CellularBoard,
        PSTNBoard,
        DualEthernetBoard
    }
}
