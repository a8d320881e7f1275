/// <summary>
/// Groups the dealer and master rules. The first master defaults to DEALER_NEXT, and both per-round
/// changes default to NEXT_PLAYER_ALWAYS.
/// </summary>
public class NovaDealerAndMaster {

    public NovaEnums.BootDealer bootDelr;
    public NovaEnums.FirstDealer firstRndDelr;
    public NovaEnums.FirstMaster firstRndMstr = NovaEnums.FirstMaster.DEALER_NEXT;

    public NovaEnums.RoundDealerChange chngRndDelr = NovaEnums.RoundDealerChange.NEXT_PLAYER_ALWAYS;
    public NovaEnums.RoundMasterChange chngRndMstr = NovaEnums.RoundMasterChange.NEXT_PLAYER_ALWAYS;
}
