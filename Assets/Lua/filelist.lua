-- The client's second start script: connects to the game server and logs what it answers.
function dispatch_msg(msg)
  TDDebug.Log('filelist: the server answered ' .. tostring(msg.text))
end

function main()
  TDDebug.Log('filelist: main')
  net = NetWraper.Create(SOCKET_KEY)
  net:SetConnectCallBack(function() net:Send({ mi = 100001, text = 'hello' }) end)
  net:SetConnectFailCallBack(function() TDDebug.Warn('filelist: the game server cannot be reached') end)
  net:SetCloseCallBack(function() TDDebug.Warn('filelist: the connection closed') end)
  net:Connect(SERVER_HOST, GAME_PORT)
end
