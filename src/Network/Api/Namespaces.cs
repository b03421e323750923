// Namespaces of the network API that files import with `using` but that hold no type of their
// own; declaring them lets those using lines resolve.
namespace Network.Api.Param { }
namespace Network.Api.Request { }
namespace Network.Api.Protocol { }
namespace Network.Api.Types { }
namespace Network.Api.Exceptions { }
namespace Network.Api.ClientParameter { }
namespace Network.Api.RequestParameter { }
namespace Network.Api.ResponseParameter { }
namespace Network.Api.Processor { }
