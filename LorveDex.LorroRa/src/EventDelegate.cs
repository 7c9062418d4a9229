/*
 * Handler signatures for the stream and tidal diagram MouseAction events, each taking the sending
 * control and its event object.
 */
using LorveDex.LorroRa;

namespace LorveDex.LorroRa
{
    public delegate void AxZenriTixStreamDiagramEvent_MouseAction(
            object sender, _ICMCLStreamDiagramEvents_MouseActionEvent e);

    public delegate void AxZenriTixTidalDiagramEvent_MouseAction(
            object sender, _ICMCLTidalDiagramEvents_MouseActionEvent e);
}
