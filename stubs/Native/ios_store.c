/* Stand-in for the iOS in-app purchase plug-in (IPAWraper's "__Internal" functions): the store is unavailable and requests are ignored. */
int IsProductAvailable(void) { return 0; }
void InitIAPManager(void) { }
void RequstProductInfo(const char *productId) { (void)productId; }
void BuyProduct(const char *productId) { (void)productId; }
