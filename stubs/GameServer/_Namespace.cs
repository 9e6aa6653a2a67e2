namespace GameServer { }
